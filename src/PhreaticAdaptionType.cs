/*
 * An enum whose only declared value is None.
 */
namespace Quarovan.Geotechnics.WaternetCreator
{
    public enum PhreaticAdaptionType
    {
        None
    }
}
