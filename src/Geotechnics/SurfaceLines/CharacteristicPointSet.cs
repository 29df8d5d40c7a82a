using System.Collections.Generic;
using Quarovan.Geometry;

namespace Quarovan.Geotechnics.SurfaceLines
{
    public class CharacteristicPointSet : Dictionary<CharacteristicPointType, GeometryPoint>
    {
        /// <summary>
        /// The point marked as type, or null when that type is not marked.
        /// </summary>
        public GeometryPoint GetGeometryPoint(CharacteristicPointType type)
        {
            GeometryPoint point;
            return TryGetValue(type, out point) ? point : null;
        }
    }
}
