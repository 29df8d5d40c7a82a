using System;

namespace Quarovan.Standard.Attributes
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public class ValidateAttribute : Attribute
    {
        // Marks a validation method, or a property whose value has validation of its own.
    }
}
