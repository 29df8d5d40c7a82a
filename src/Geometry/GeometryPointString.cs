using System.Collections.Generic;
using System.Linq;

namespace Quarovan.Geometry
{
    /// <summary>
    /// A line through points in a cross section.
    /// </summary>
    public class GeometryPointString
    {
        public GeometryPointString()
        {
            Points = new List<GeometryPoint>();
        }

        public List<GeometryPoint> Points { get; private set; }

        public int Count
        {
            get
            {
                return Points.Count;
            }
        }

        public double GetMinX()
        {
            return Points.Min(p => p.X);
        }

        public double GetMaxX()
        {
            return Points.Max(p => p.X);
        }

        /// <summary>
        /// The level at x, linear between the points in order of X; NaN when x is NaN or lies
        /// outside the points' X range.
        /// </summary>
        public double GetZAtX(double x)
        {
            var points = Points.OrderBy(p => p.X).ToList();
            for (int i = 0; i < points.Count; i++)
            {
                if (points[i].X == x)
                {
                    return points[i].Z;
                }
                if (i > 0 && points[i - 1].X < x && x < points[i].X)
                {
                    return points[i - 1].Z + (points[i].Z - points[i - 1].Z) * (x - points[i - 1].X) / (points[i].X - points[i - 1].X);
                }
            }
            return double.NaN;
        }
    }
}
