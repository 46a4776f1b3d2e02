/*
 * Adds a typed manifest lookup keyed by the requested type's simple name.
 */
using TinyJSON;

namespace Jalnodor.Libraries.DarkMatter
{
    public static class ManifestExtension 	
	{
        public static T GetValue<T>(this Manifest manifest) 
        {
            return manifest.GetValue<T>(default(T), typeof(T).Name);      
        }
	}	
}
