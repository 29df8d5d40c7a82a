using System;

namespace Quarovan.Standard.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class NotClearAttribute : Attribute
    {
        // Marks a property that clearing a whole object leaves as it is.
    }
}
