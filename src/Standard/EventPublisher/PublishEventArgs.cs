using System;

namespace Quarovan.Standard.EventPublisher
{
    public class PublishEventArgs : EventArgs
    {
        public PublishEventArgs(string propertyName)
        {
            PropertyName = propertyName;
        }

        /// <summary>
        /// The changed property's name, or null when the object changed as a whole.
        /// </summary>
        public string PropertyName { get; private set; }
    }
}
