/*
 * Acts on an exception according to a severity level. The DoNothing severity ignores it. The other
 * severities log it to the Windows event log under Constants.LOG_NAME and append it to LogFile.log
 * in the startup folder, and they may also show a message box or ask the application to exit.
 * Failures while logging go only to debug output, so handling never throws from logging.
 */
using System;
using System.Diagnostics;

namespace MSIEditor.Utility
{
    public enum SeverityType
    {
        DoNothing,
        ContinueNoMessage,
        ContinueMessage,
        ExitApplication
    }

    public static class ExceptionHandelling
    {
        /// <summary>
        /// Read once at type initialisation and used only as the message box caption.
        /// </summary>
        private static readonly string logName = System.Windows.Forms.Application.ProductName;

        /// <summary>
        /// Logs the exception to windows event log and the log file
        /// </summary>
        /// <param name="ex"> Exception</param>
        /// <param name="type">Severity(should we stop/continue the application)</param>
        public static void HandleException(this Exception ex, SeverityType type = SeverityType.ContinueNoMessage)
        {
            // As an extension method this can be called as ex.HandleException(). Values outside
            // the four cases do nothing.
            switch (type)
            {
                case SeverityType.DoNothing:
                    break;

                case SeverityType.ContinueMessage:
                    WriteToEventLog(ex);
                    System.Windows.Forms.MessageBox.Show(ex.Message, logName, System.Windows.Forms.MessageBoxButtons.OK,
                                             System.Windows.Forms.MessageBoxIcon.Error);
                    break;

                case SeverityType.ContinueNoMessage:
                    WriteToEventLog(ex);
                    break;

                case SeverityType.ExitApplication:
                    WriteToEventLog(ex);
                    string message = "Application has encountered serious error.\n" +
                                     "Please contact system admin.\n" +
                                     "Application will now exit.";
                    System.Windows.Forms.MessageBox.Show(message, logName, System.Windows.Forms.MessageBoxButtons.OK,
                                             System.Windows.Forms.MessageBoxIcon.Error);
                    // Exit asks the message loops to close and then returns, so code after the
                    // HandleException call still runs.
                    System.Windows.Forms.Application.Exit();

                    break;
            }
        }

        /// <summary>
        /// Logs to Windows Event Logger
        /// </summary>
        /// <param name="ex"> Exception</param>
        private static void WriteToEventLog(Exception ex)
        {
            try
            {
                // Event id 1 with the Error entry type. LogEvent reports failure by returning
                // false rather than throwing, so the file write below still happens.
                EventLogHelper.LogEvent(Constants.LOG_NAME,
                    1,
                    ex.Message + System.Environment.NewLine +
                    ex.StackTrace,
                    (int) EventLogEntryType.Error);

                string path =
                    System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "LogFile.log");

                // The file entry is written whether or not the event log write succeeded.
                UtilityClass.WriteToFile(path,string.Format("Error message : {0} {1} {2}",
                    ex.Message,System.Environment.NewLine,ex.StackTrace));
            }
            catch (Exception exception)
            {
                // Both the original exception and the logging failure go to debug output.
                Debug.Write(ex.Message + System.Environment.NewLine + ex.StackTrace);
                Debug.Write(exception.Message + System.Environment.NewLine + exception.StackTrace);
            }
        }
    }
}
