/*
 * Shapes a generic server-error body with a title and optional details. The constructors that take
 * arguments refuse a null title, while the empty one leaves both properties null.
 */
using System;

namespace Syrora.Dashboard.BackendForFrontend.FittingSoftware.V1.Models.Responses
{
    public class Generic500Response
    {
        //Empty constructor used for serialization.
        public Generic500Response()
        {
        }
        /// <summary>
        /// Checks the exception before the title, so when both are null the exception's name is
        /// reported. Only its Message goes into Details.
        /// </summary>
        public Generic500Response(string title, Exception exception)
        {
            if (exception == null)
            {
                throw new ArgumentNullException(nameof(exception));
            }

            Title = title ?? throw new ArgumentNullException(nameof(title));
            Details = exception.Message;
        }

        /// <summary>
        /// Details stays null when it is omitted.
        /// </summary>
        public Generic500Response(string title, string details = null)
        {
            Title = title ?? throw new ArgumentNullException(nameof(title));
            Details = details;
        }

        public string Title { get; set; }
        public string Details { get; set; }
    }
}
