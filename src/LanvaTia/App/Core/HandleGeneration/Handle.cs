/*
 * Named value that adds itself to the given HandleCollection under handleId when it is
 * constructed; ToString and objectName both return the stored value. A second handle with the same
 * id in one collection makes the constructor throw, because AddHandle uses Dictionary.Add.
 */
using System;
using UnityEngine;

namespace LanvaTia.App.Core.HandleGeneration
{
    public class Handle
    {
        private readonly String m_ObjectName;

        public Handle(String handleId, String value, HandleCollection collection)
        {
            m_ObjectName = value;
            collection.AddHandle(handleId, this);
        }

        public override string ToString()
        {
            return m_ObjectName;
        }

        public String objectName
        {
            get { return m_ObjectName; }
        }
    }
}
