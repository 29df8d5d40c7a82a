using System;

namespace Quarovan.Standard.Attributes
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public class XmlOldNameAttribute : Attribute
    {
        public XmlOldNameAttribute(string oldName)
        {
            OldName = oldName;
        }

        /// <summary>
        /// The name under which older files stored this class or property.
        /// </summary>
        public string OldName { get; private set; }
    }
}
