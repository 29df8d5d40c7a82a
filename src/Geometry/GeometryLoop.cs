namespace Quarovan.Geometry
{
    /// <summary>
    /// A closed polygon: the last point joins the first.
    /// </summary>
    public class GeometryLoop : GeometryPointString
    {
    }
}
