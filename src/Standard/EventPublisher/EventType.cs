/*
 * The two moments of a change that DataEventPublisher publishes.
 */
namespace Quarovan.Standard.EventPublisher.Enum
{
    public enum EventType
    {
        BeforeChange,
        AfterChange
    }
}
