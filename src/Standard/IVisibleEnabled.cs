namespace Quarovan.Standard
{
    /// <summary>
    /// Tells a property editor which properties to show and which to allow editing.
    /// </summary>
    public interface IVisibleEnabled
    {
        bool IsEnabled(string property);

        bool IsVisible(string property);
    }
}
