namespace Quarovan.Standard.Validation
{
    /// <summary>
    /// One message of a validation, with the object it is about.
    /// </summary>
    public class ValidationResult
    {
        public ValidationResult(ValidationResultType messageType, string text, object subject)
        {
            MessageType = messageType;
            Text = text;
            Subject = subject;
        }

        public ValidationResultType MessageType { get; private set; }

        public string Text { get; private set; }

        public object Subject { get; private set; }
    }
}
