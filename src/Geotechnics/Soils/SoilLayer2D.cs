using Quarovan.Geometry;

namespace Quarovan.Geotechnics.Soils
{
    /// <summary>
    /// An area of one soil in a 2D profile.
    /// </summary>
    public class SoilLayer2D
    {
        public bool IsAquifer { get; set; }

        public Soil Soil { get; set; }

        public GeometrySurface GeometrySurface { get; set; }
    }
}
