/*
 * Severity of a validation result: a warning or an error.
 */
namespace Quarovan.Standard.Validation
{
    public enum ValidationResultType
    {
        Warning,
        Error
    }
}
