using System;

namespace Quarovan.Standard.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class ClearableAttribute : Attribute
    {
        // Marks a property whose value may be cleared to not entered (NaN).
    }
}
