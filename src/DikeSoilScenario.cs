namespace Quarovan.Geotechnics.WaternetCreator
{
    public enum DikeSoilScenario
    {
        /// <summary>
        /// A clay dike on clay.
        /// </summary>
        NoSand,
        SandDikeOnClay,
        ClayDikeOnSand,
        SandDikeOnSand
    }
}
