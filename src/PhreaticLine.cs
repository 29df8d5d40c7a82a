/*
 * A GeometryPointString under its own type name, adding no members.
 */
using Quarovan.Geometry;

namespace Quarovan.Geotechnics.WaternetCreator
{
    public class PhreaticLine : GeometryPointString
    {
    }
}
