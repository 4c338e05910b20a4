/*
 * Holds the event source name that the logging code writes under.
 */
namespace MSIEditor.Utility
{
    public static class Constants
    {
        public const string LOG_NAME = "Easy MSI Editor";
    }
}
