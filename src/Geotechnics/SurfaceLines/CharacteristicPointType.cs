namespace Quarovan.Geotechnics.SurfaceLines
{
    /// <summary>
    /// The marked points of a surface line, in their order from the river side to the polder side.
    /// </summary>
    public enum CharacteristicPointType
    {
        SurfaceLevelOutside,
        DikeToeAtRiver,
        TrafficLoadOutside,
        DikeTopAtRiver,
        TrafficLoadInside,
        DikeTopAtPolder,
        DikeToeAtPolder,
        DitchDikeSide,
        DitchPolderSide,
        SurfaceLevelInside
    }
}
