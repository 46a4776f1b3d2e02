// Stand-in for TinyJSON (JSON.Load, Decoder, Encoder, Variant): the parsing and the mapping onto
// typed objects are handed on to Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace TinyJSON
{
    [Flags]
    public enum EncoderOptions
    {
        Default = 0,
        PrettyPrint = 1
    }

    public static partial class JSON
    {
        /// <summary>Parses JSON text into a Variant (an error in the text throws DecodeException).</summary>
        public static Variant Load(string json)
        {
            return Decoder.Decode(json);
        }

        internal static readonly JsonSerializer Reader = JsonSerializer.Create(new JsonSerializerSettings
        {
            Converters = { new PlainObjectConverter() },
            ObjectCreationHandling = ObjectCreationHandling.Replace
        });
    }

    public partial class DecodeException : Exception
    {
        public DecodeException(string message) : base(message)
        {
        }

        public DecodeException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    public static partial class Decoder
    {
        public static Variant Decode(string json)
        {
            if (json == null) throw new DecodeException("Cannot decode null JSON text");
            JToken token;
            try
            {
                using (JsonTextReader reader = new JsonTextReader(new System.IO.StringReader(json)) { DateParseHandling = DateParseHandling.None })
                {
                    token = JToken.ReadFrom(reader);
                }
            }
            catch (JsonException e)
            {
                throw new DecodeException("Malformed JSON: " + e.Message, e);
            }
            return Variant.From(token);
        }
    }

    public static partial class Encoder
    {
        /// <summary>
        /// Writes the object's public fields (not its properties), dictionaries, lists and plain values, enums by
        /// name; an engine object (UnityEngine.Object) is written as its name, and a reference back to an object
        /// being written is left out.
        /// </summary>
        public static string Encode(object data, EncoderOptions options)
        {
            JsonSerializerSettings settings = new JsonSerializerSettings
            {
                ContractResolver = FieldsOnlyResolver.Instance,
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                Converters = { new StringEnumConverter(), new EngineObjectConverter() },
                Formatting = (options & EncoderOptions.PrettyPrint) != 0 ? Formatting.Indented : Formatting.None
            };
            return JsonConvert.SerializeObject(data, settings);
        }
    }

    // Public instance fields only, as TinyJSON writes them.
    internal sealed partial class FieldsOnlyResolver : DefaultContractResolver
    {
        public static readonly FieldsOnlyResolver Instance = new FieldsOnlyResolver();

        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            List<MemberInfo> members = new List<MemberInfo>();
            foreach (FieldInfo f in objectType.GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                members.Add(f);
            }
            return members;
        }
    }

    internal sealed partial class EngineObjectConverter : JsonConverter
    {
        public override bool CanRead { get { return false; } }

        public override bool CanConvert(Type objectType)
        {
            return typeof(UnityEngine.Object).IsAssignableFrom(objectType);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            UnityEngine.Object o = (UnityEngine.Object)value;
            if (o == null) writer.WriteNull();
            else writer.WriteValue(o.name);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }

    // Values read into "object" become plain .NET values: Dictionary<string, object>, List<object>, string, bool,
    // int (long when it does not fit) or double.
    internal sealed partial class PlainObjectConverter : JsonConverter
    {
        public override bool CanWrite { get { return false; } }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(object);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            return Variant.ToPlain(JToken.Load(reader));
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
