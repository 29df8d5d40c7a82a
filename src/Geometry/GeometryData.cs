namespace Quarovan.Geometry
{
    /// <summary>
    /// The extent of a 2D profile's geometry.
    /// </summary>
    public class GeometryData
    {
        public double Left { get; set; }

        public double Right { get; set; }
    }
}
