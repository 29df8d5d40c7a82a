/*
 * Attaches to a property a minimum value, an IsExclusive flag and a margin; the constructor stores
 * all three unchanged, and nothing here checks a value against them.
 */
using System;

namespace Quarovan.Standard.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class MinimumAttribute : Attribute
    {
        public MinimumAttribute(double minimum, bool isExclusive, double margin)
        {
            Minimum = minimum;
            IsExclusive = isExclusive;
            Margin = margin;
        }

        public double Minimum { get; private set; }

        public bool IsExclusive { get; private set; }

        public double Margin { get; private set; }
    }
}
