using Quarovan.Geometry;

namespace Quarovan.Geotechnics.SurfaceLines
{
    /// <summary>
    /// The ground surface of a cross section, X growing from the river side to the polder side,
    /// with its characteristic points.
    /// </summary>
    public class SurfaceLine2
    {
        public SurfaceLine2()
        {
            Geometry = new GeometryPointString();
            CharacteristicPoints = new CharacteristicPointSet();
        }

        public GeometryPointString Geometry { get; private set; }

        public CharacteristicPointSet CharacteristicPoints { get; private set; }

        public bool IsDefined(CharacteristicPointType type)
        {
            return CharacteristicPoints.GetGeometryPoint(type) != null;
        }
    }
}
