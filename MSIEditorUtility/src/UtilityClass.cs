/*
 * Appends one timestamped line to a text file, creating the file first if needed, and passes any
 * error to the handler with DoNothing.
 */
using System;
using System.IO;

namespace MSIEditor.Utility
{
    public static class UtilityClass
    {
        public static void WriteToFile(string path, string message)
        {
            TextWriter textWriter = null;
            try
            {
                if (!File.Exists(path))
                {
                    // Creates an empty file and releases its handle before the append writer
                    // reopens the file.
                    File.CreateText(path).Close();

                }
                textWriter = new StreamWriter(path, true);
                // Line format: "<current local time> :: message".
                textWriter.Write(string.Format("{0} :: {1}", DateTime.Now, message));
                textWriter.Write(Environment.NewLine);
            }
            catch (Exception e)
            {
                // DoNothing: logging a write failure through the handler would write this file
                // again, without end.
                ExceptionHandelling.HandleException(e, SeverityType.DoNothing);
            }
            finally
            {
                // The writer is null if opening failed. Closing it in finally releases the file
                // even when a write throws.
                if (textWriter != null)
                    textWriter.Close();
            }
        }
    }
}
