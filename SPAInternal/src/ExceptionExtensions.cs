/*
 * Builds a text dump of an exception chain by walking InnerException from the outer exception
 * inward.
 */
using System;
using System.Text;

namespace SPAInternal
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// The exception and each inner exception: type, message and stack trace.
        /// </summary>
        public static string ToFormattedExceptionString(this Exception exception)
        {
            StringBuilder sb = new StringBuilder();
            for (Exception e = exception; e != null; e = e.InnerException)
            {
                // Only the first entry is the outer exception itself, and each later one gets an
                // "Inner exception:" heading.
                if (e != exception)
                {
                    sb.AppendLine("Inner exception:");
                }
                sb.AppendLine(e.GetType().FullName + ": " + e.Message);
                // StackTrace is null for an exception that was never thrown, so that line is
                // skipped.
                if (e.StackTrace != null)
                {
                    sb.AppendLine(e.StackTrace);
                }
            }
            return sb.ToString();
        }
    }
}
