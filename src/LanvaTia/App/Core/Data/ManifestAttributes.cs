/*
 * Marker attribute for classes, plus an attribute that carries a name, header and tooltip text for
 * a class or a field.
 */
using System;
using UnityEngine;

namespace LanvaTia.App.Core.Data
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class ManifestAttribute : Attribute {}

    [AttributeUsage((AttributeTargets.Class | AttributeTargets.Field), AllowMultiple = false, Inherited = true)]
    public class ManifestDescription : Attribute
    {
        public string name;
        public string header;
        public string tooltip;
    }
}
