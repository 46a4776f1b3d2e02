// Stand-in engine internals (no Unity counterpart): makes the blank placeholder assets that AssetBundle and
// Resources hand out in place of art, sound, prefabs and data that are not here.
using System;
using System.IO;

namespace UnityEngine
{
    internal static partial class Placeholders
    {
        // A blank object of the type asked for, named name. Prefab-like results are assets (see GameObject.MarkAsAsset).
        internal static Object Make(Type type, string name)
        {
            if (type == null) type = typeof(Object);
            if (type == typeof(Object)) type = GuessType(name);
            Object result;
            if (type == typeof(GameObject))
            {
                result = new GameObject(name).MarkAsAsset();
            }
            else if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = new GameObject(name).MarkAsAsset();
                result = type.IsAbstract || typeof(Transform).IsAssignableFrom(type) ? go.GetComponent(type) : go.AddComponent(type);
                if (result == null) return null;
            }
            else if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                if (type.IsAbstract) return null;
                result = ScriptableObject.CreateInstance(type);
            }
            else if (type == typeof(Texture)) result = new Texture2D();
            else if (type.IsAbstract) return null;
            else result = (Object)Activator.CreateInstance(type, true);
            if (result == null) return null;
            result.name = name;
            if (result is Sprite sprite && sprite.texture == null) sprite.texture = new Texture2D { name = name };
            return result;
        }

        internal static Type GuessType(string name)
        {
            switch ((Path.GetExtension(name) ?? string.Empty).ToLowerInvariant())
            {
                case ".png":
                case ".jpg":
                case ".jpeg":
                case ".psd":
                case ".tga":
                    return typeof(Texture2D);
                case ".wav":
                case ".mp3":
                case ".ogg":
                case ".aif":
                case ".aiff":
                    return typeof(AudioClip);
                case ".txt":
                case ".json":
                case ".bytes":
                case ".xml":
                case ".csv":
                    return typeof(TextAsset);
                case ".mat":
                    return typeof(Material);
                case ".anim":
                    return typeof(AnimationClip);
                default:
                    return typeof(GameObject);
            }
        }
    }
}
