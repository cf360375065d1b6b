namespace NetMf.CommonExtensions
{
    /// <summary>
    /// Distinct from System.FormatException, so catch clauses must name this namespace explicitly
    /// to catch it.
    /// </summary>
    public class FormatException : System.Exception
    {
        /// <summary>
        /// Mutable static field, so any code in the assembly can change the shared message text.
        /// </summary>
        internal static string ERROR_MESSAGE = "Format string is not valid.";

        /// <summary>
        /// Creates instance of FormatException.
        /// </summary>
        public FormatException()
        { }

        /// <summary>
        /// Creates instance of FormatException with specific error message.
        /// </summary>
        /// <param name="message">Error message for the exception.</param>
        public FormatException(string message)
            : base(message)
        { }

        /// <summary>
        /// Creates instance of FormatException with specified message and inner exception.
        /// </summary>
        /// <param name="message">Error message for the exception.</param>
        /// <param name="ex">Inner exception that caused the current exception.</param>
        public FormatException(string message, System.Exception ex)
            : base(message, ex)
        { }
    }
}
