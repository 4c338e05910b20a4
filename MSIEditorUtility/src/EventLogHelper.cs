using System;
using System.Diagnostics;

namespace MSIEditor.Utility
{
    /// <summary>
    ///  Helper class to log the event information.
    /// </summary>
    public static class EventLogHelper
    {
        /// <summary>
        /// Logs the specified event to the specific event log in windows event viewer.
        /// </summary>
        /// <param name="source"> source </param>
        /// <param name="message"> Message of the event</param>
        /// <param name="category"> Category, an EventLogEntryType value (Error 1, Warning 2, Information 4)</param>
        /// <returns> True, if successfully logged </returns>
        public static bool LogEvent(string source, int eventId, string message, int category)
        {
            try
            {
                if (CreateEventLog(source))
                {
                    EventLog.WriteEntry(source, message,
                                        (EventLogEntryType) category, eventId);

                    return true;
                }
            }
            catch (Exception exception)
            {
                // DoNothing is used so a failure here does not log again and recurse through the
                // handler.
                ExceptionHandelling.HandleException(exception, SeverityType.DoNothing);
            }

            return false;
        }

        /// <summary>
        /// Creates the event log.
        /// </summary>
        /// <param name="logName">LogName of the EventLog</param>
        /// <returns>True, if successfully created</returns>
        private static bool CreateEventLog(string logName)
        {
            try
            {
                // Checks for a log with this name; the same name is used as both the source and
                // the log.
                if (System.Diagnostics.EventLog.Exists(logName))
                {
                    return true;
                }

                // Creating an event source usually needs administrator rights. When it fails, the
                // error is passed on and false is returned.
                System.Diagnostics.EventLog.CreateEventSource(logName, logName);

                return true;
            }
            catch (Exception exception)
            {
                // DoNothing, as in LogEvent: logging this through the handler would try to create
                // the log again, without end.
                ExceptionHandelling.HandleException(exception, SeverityType.DoNothing);
            }

            return false;
        }
    }
}
