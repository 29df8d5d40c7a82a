namespace Quarovan.Geometry
{
    /// <summary>
    /// A point of a cross section: X along the section, Z the level.
    /// </summary>
    public class GeometryPoint
    {
        public GeometryPoint(double x, double z)
        {
            X = x;
            Z = z;
        }

        public double X { get; set; }

        public double Z { get; set; }
    }
}
