using System.Collections;

namespace Quarovan.Standard
{
    /// <summary>
    /// Gives the values that may be chosen for a property, or null when any value may.
    /// </summary>
    public interface IDomain
    {
        ICollection GetDomain(string property);
    }
}
