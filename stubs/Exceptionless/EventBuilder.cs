// Stand-in for the Exceptionless error-report client: the event builder behind ToExceptionless().
using Exceptionless.Models;

namespace Exceptionless
{
    public class EventBuilder
    {
        private readonly ExceptionlessClient _client;

        public EventBuilder(Event target, ExceptionlessClient client)
        {
            Target = target;
            _client = client;
        }

        public Event Target { get; }

        public void Submit()
        {
            _client.SubmitEvent(Target);
        }
    }

    public static class ExceptionExtensions
    {
        /// <summary>
        /// An error event holding the exception's type, message and stack trace, and those of its
        /// inner exceptions.
        /// </summary>
        public static EventBuilder ToExceptionless(this Exception exception)
        {
            var ev = new Event { Type = Event.KnownTypes.Error, Message = exception.Message };
            ev.Data["@error"] = ErrorOf(exception);
            return new EventBuilder(ev, ExceptionlessClient.Default);
        }

        private static Dictionary<string, object?> ErrorOf(Exception exception) => new()
        {
            ["Type"] = exception.GetType().FullName,
            ["Message"] = exception.Message,
            ["StackTrace"] = exception.StackTrace,
            ["Inner"] = exception.InnerException == null ? null : ErrorOf(exception.InnerException),
        };
    }
}
