using System.ComponentModel;

namespace MSIHelper
{
    public static class Installer
    {
        /// <summary>
        /// Raises a Win32Exception carrying the code for any result but ERROR_SUCCESS.
        /// </summary>
        public static void TrackResult(uint result)
        {
            TrackResult(null, result);
        }

        /// <summary>
        /// As TrackResult(uint), naming the database's file in the message when it has one.
        /// </summary>
        public static void TrackResult(Database database, uint result)
        {
            if (result == (uint) MSIERROR.ERROR_SUCCESS)
                return;

            string message = string.Format("Windows Installer error {0}", result);
            if (database != null && database.Path != null)
                message += string.Format(" in '{0}'", database.Path);
            throw new Win32Exception((int) result, message + ".");
        }

        /// <summary>
        /// Installs handler for the message types in filter, or removes it when handler is null.
        /// The caller keeps the delegate referenced while it is installed.
        /// </summary>
        public static void SetExternalUI(UIHandlerDelegate handler, INSTALLLOGMODE filter)
        {
            MSI.MsiSetExternalUI(handler, (int) filter, System.IntPtr.Zero);
        }
    }
}
