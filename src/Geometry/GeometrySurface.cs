namespace Quarovan.Geometry
{
    /// <summary>
    /// An area of a cross section, bounded by its outer loop.
    /// </summary>
    public class GeometrySurface
    {
        public GeometryLoop OuterLoop { get; set; }
    }
}
