using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geometry;

namespace Quarovan.Geotechnics.Soils
{
    /// <summary>
    /// The soil layers of a cross section.
    /// </summary>
    public class SoilProfile2D
    {
        public SoilProfile2D()
        {
            Surfaces = new List<SoilLayer2D>();
            Geometry = new GeometryData();
        }

        public List<SoilLayer2D> Surfaces { get; private set; }

        public GeometryData Geometry { get; set; }

        /// <summary>
        /// The vertical section at x: each stretch of the line x inside a surface's outer loop, or
        /// along its edge, becomes a layer of that surface, top layer first.
        /// </summary>
        public SoilProfile1D GetSoilProfile1D(double x)
        {
            var soilProfile = new SoilProfile1D { BottomLevel = double.NaN };
            foreach (SoilLayer2D surface in Surfaces)
            {
                List<GeometryPoint> loop = surface.GeometrySurface.OuterLoop.Points;
                List<double> levels = GetCrossingLevels(loop, x);
                bool previousInside = false;
                for (int i = 0; i + 1 < levels.Count; i++)
                {
                    bool inside = IsInsideOrOnEdge(loop, x, (levels[i] + levels[i + 1]) / 2);
                    if (inside && !previousInside)
                    {
                        soilProfile.Layers.Add(new SoilLayer1D { TopLevel = levels[i], Soil = surface.Soil, IsAquifer = surface.IsAquifer });
                    }
                    if (inside && (double.IsNaN(soilProfile.BottomLevel) || levels[i + 1] < soilProfile.BottomLevel))
                    {
                        soilProfile.BottomLevel = levels[i + 1];
                    }
                    previousInside = inside;
                }
            }
            soilProfile.Layers.Sort();
            return soilProfile;
        }

        /// <summary>
        /// The levels at which the loop meets the line x, highest first, a vertex once.
        /// </summary>
        private static List<double> GetCrossingLevels(List<GeometryPoint> loop, double x)
        {
            var levels = new List<double>();
            for (int i = 0; i < loop.Count; i++)
            {
                GeometryPoint a = loop[i];
                GeometryPoint b = loop[(i + 1) % loop.Count];
                if (x < Math.Min(a.X, b.X) || x > Math.Max(a.X, b.X))
                {
                    continue;
                }
                if (a.X == b.X)
                {
                    levels.Add(a.Z);
                    levels.Add(b.Z);
                }
                else
                {
                    levels.Add(a.Z + (b.Z - a.Z) * (x - a.X) / (b.X - a.X));
                }
            }
            var sorted = levels.OrderByDescending(z => z).ToList();
            return sorted.Where((z, i) => i == 0 || sorted[i - 1] - z > 1e-9).ToList();
        }

        /// <summary>
        /// Whether (x, z) lies inside the loop or on an edge along the line x; z is no crossing
        /// level, so it cannot lie on another edge.
        /// </summary>
        private static bool IsInsideOrOnEdge(List<GeometryPoint> loop, double x, double z)
        {
            bool inside = false;
            for (int i = 0; i < loop.Count; i++)
            {
                GeometryPoint a = loop[i];
                GeometryPoint b = loop[(i + 1) % loop.Count];
                if (a.X == x && b.X == x && Math.Min(a.Z, b.Z) <= z && z <= Math.Max(a.Z, b.Z))
                {
                    return true;
                }
                if ((a.Z > z) != (b.Z > z) && x < a.X + (b.X - a.X) * (z - a.Z) / (b.Z - a.Z))
                {
                    inside = !inside;
                }
            }
            return inside;
        }
    }
}
