/*
 * Names two PL line creation methods; only the names are declared.
 */
namespace Quarovan.Geotechnics.WaternetCreator
{
    public enum PlLineCreationMethod
    {
        Offsets,
        RingtoetsWti2017
    }
}
