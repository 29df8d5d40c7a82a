/*
 * Attaches a UnitType to a property; the constructor stores it unchanged for other code to read.
 */
using System;
using Quarovan.Standard.Units;

namespace Quarovan.Standard.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class UnitAttribute : Attribute
    {
        public UnitAttribute(UnitType unitType)
        {
            UnitType = unitType;
        }

        public UnitType UnitType { get; private set; }
    }
}
