// Stand-in for TinyJSON's Variant and its kinds (ProxyObject, ProxyArray, ProxyNumber, ProxyString, ProxyBoolean):
// a decoded JSON value, read by key or index, converted to plain values, or made into a typed object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace TinyJSON
{
    public abstract partial class Variant
    {
        internal readonly JToken m_Token;

        internal Variant(JToken token)
        {
            m_Token = token;
        }

        internal static Variant From(JToken token)
        {
            if (token == null) return null;
            switch (token.Type)
            {
                case JTokenType.Object: return new ProxyObject((JObject)token);
                case JTokenType.Array: return new ProxyArray((JArray)token);
                case JTokenType.Integer:
                case JTokenType.Float: return new ProxyNumber(token);
                case JTokenType.Boolean: return new ProxyBoolean(token);
                case JTokenType.Null:
                case JTokenType.Undefined: return null;
                default: return new ProxyString(token);
            }
        }

        /// <summary>Maps this value onto a new T (fields and properties by name) through Newtonsoft.Json.</summary>
        public T Make<T>()
        {
            return (T)Make(typeof(T));
        }

        public object Make(Type type)
        {
            return m_Token.ToObject(type, JSON.Reader);
        }

        public virtual Variant this[string key]
        {
            get { throw new InvalidCastException("Cannot index a " + GetType().Name + " by key"); }
        }

        public virtual Variant this[int index]
        {
            get { throw new InvalidCastException("Cannot index a " + GetType().Name + " by position"); }
        }

        public override string ToString()
        {
            return m_Token.Type == JTokenType.String ? (string)m_Token : m_Token.ToString(Newtonsoft.Json.Formatting.None);
        }

        public static implicit operator string(Variant v) { return v == null ? null : v.ToString(); }
        public static implicit operator bool(Variant v) { return Convert.ToBoolean(Plain(v), CultureInfo.InvariantCulture); }
        public static implicit operator int(Variant v) { return Convert.ToInt32(Plain(v), CultureInfo.InvariantCulture); }
        public static implicit operator long(Variant v) { return Convert.ToInt64(Plain(v), CultureInfo.InvariantCulture); }
        public static implicit operator float(Variant v) { return Convert.ToSingle(Plain(v), CultureInfo.InvariantCulture); }
        public static implicit operator double(Variant v) { return Convert.ToDouble(Plain(v), CultureInfo.InvariantCulture); }

        private static object Plain(Variant v)
        {
            if (v == null) throw new InvalidCastException("Cannot convert a missing JSON value");
            return ToPlain(v.m_Token);
        }

        internal static object ToPlain(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    foreach (JProperty p in ((JObject)token).Properties()) dict[p.Name] = ToPlain(p.Value);
                    return dict;
                case JTokenType.Array:
                    List<object> list = new List<object>();
                    foreach (JToken t in (JArray)token) list.Add(ToPlain(t));
                    return list;
                case JTokenType.Integer:
                    object n = ((JValue)token).Value;
                    if (n is long l && l >= int.MinValue && l <= int.MaxValue) return (int)l;
                    return n;
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                default:
                    return ((JValue)token).Value;
            }
        }
    }

    public partial class ProxyObject : Variant, IEnumerable<KeyValuePair<string, Variant>>
    {
        internal ProxyObject(JObject token) : base(token)
        {
        }

        private JObject Object { get { return (JObject)m_Token; } }

        public override Variant this[string key]
        {
            // A key that is absent gives null here, the same as a JSON null. TinyJSON's
            // ProxyObject reads its dictionary directly and throws KeyNotFoundException for a
            // missing key.
            get { return From(Object[key]); }
        }

        public int Count { get { return Object.Count; } }

        public IEnumerator<KeyValuePair<string, Variant>> GetEnumerator()
        {
            foreach (JProperty p in Object.Properties()) yield return new KeyValuePair<string, Variant>(p.Name, From(p.Value));
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public partial class ProxyArray : Variant, IEnumerable<Variant>
    {
        internal ProxyArray(JArray token) : base(token)
        {
        }

        private JArray Array { get { return (JArray)m_Token; } }

        public override Variant this[int index]
        {
            get { return From(Array[index]); }
        }

        public int Count { get { return Array.Count; } }

        public IEnumerator<Variant> GetEnumerator()
        {
            foreach (JToken t in Array) yield return From(t);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public partial class ProxyNumber : Variant
    {
        internal ProxyNumber(JToken token) : base(token)
        {
        }
    }

    public partial class ProxyString : Variant
    {
        internal ProxyString(JToken token) : base(token)
        {
        }
    }

    public partial class ProxyBoolean : Variant
    {
        internal ProxyBoolean(JToken token) : base(token)
        {
        }
    }
}
