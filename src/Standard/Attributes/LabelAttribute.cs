/*
 * Attaches a label text to a property; the constructor stores it unchanged in Label.
 */
using System;

namespace Quarovan.Standard.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class LabelAttribute : Attribute
    {
        public LabelAttribute(string label)
        {
            Label = label;
        }

        public string Label { get; private set; }
    }
}
