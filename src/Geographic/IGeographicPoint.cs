/*
 * Declares a point whose X and Y can be read and set.
 */
namespace Quarovan.Geographic
{
    public interface IGeographicPoint
    {
        double X { get; set; }

        double Y { get; set; }
    }
}
