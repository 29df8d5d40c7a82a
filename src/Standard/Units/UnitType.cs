/*
 * The kinds of unit that a UnitAttribute can give a property.
 */
namespace Quarovan.Standard.Units
{
    public enum UnitType
    {
        Level,
        Length,
        Unit
    }
}
