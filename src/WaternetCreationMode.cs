/*
 * The three modes that tell the waternet creator what to produce for a location.
 */
namespace Quarovan.Geotechnics.WaternetCreator
{
    public enum WaternetCreationMode
    {
        CreateWaternet,
        CreatePhreaticAndHeadLinesOnly,
        FillInWaternetValues
    }
}
