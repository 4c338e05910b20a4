/*
 * Wraps one summary information handle of a database and exposes each standard property through a
 * typed accessor. Every getter goes through GetProperty, which asks msi.dll for the property's
 * type and value. GetString, GetInteger and GetDate then keep only the part that fits their type.
 * Setters pass the value with its variant type to MsiSummaryInfoSetProperty. The three flag
 * properties derive from Words, and Persist must follow any setter for the change to be kept.
 */
using System;
using VarEnum = System.Runtime.InteropServices.VarEnum;
using System.Runtime.InteropServices.ComTypes;
using System.Text;

namespace MSIHelper
{
    /// <summary>
    /// The summary information stream of a database, each property on its PID. A property the
    /// package lacks reads as empty text, 0 or DateTime.MinValue. Changes are kept by Persist and
    /// written to the file when the database is committed.
    /// </summary>
    public class SummaryInformation : IDisposable
    {
        /// <summary>
        /// count is the most properties that may be changed; 0 opens it read-only.
        /// </summary>
        public SummaryInformation(Database database, int count)
        {
            IntPtr handle;
            // A null path reads the stream of the given open database; a failure throws with that
            // database's file named in the message.
            var res = MSI.MsiGetSummaryInformation(database.MSIHandle.Handle, null, count, out handle);
            Installer.TrackResult(database, res);
            msiHandle = new MSIHandle(handle);
        }

        public int CodePage
        {
            get { return GetInteger(PID.PID_CODEPAGE); }
            // The code page is written as a two-byte VT_I2, the other integers as VT_I4.
            set { SetInteger(PID.PID_CODEPAGE, VarEnum.VT_I2, value); }
        }

        public string Title
        {
            get { return GetString(PID.PID_TITLE); }
            set { SetString(PID.PID_TITLE, value); }
        }

        public string Subject
        {
            get { return GetString(PID.PID_SUBJECT); }
            set { SetString(PID.PID_SUBJECT, value); }
        }

        public string Author
        {
            get { return GetString(PID.PID_AUTHOR); }
            set { SetString(PID.PID_AUTHOR, value); }
        }

        public string Keywords
        {
            get { return GetString(PID.PID_KEYWORDS); }
            set { SetString(PID.PID_KEYWORDS, value); }
        }

        public string Comments
        {
            get { return GetString(PID.PID_COMMENTS); }
            set { SetString(PID.PID_COMMENTS, value); }
        }

        /// <summary>
        /// "platform;language", for example "Intel;1033".
        /// </summary>
        public string Template
        {
            get { return GetString(PID.PID_TEMPLATE); }
            set { SetString(PID.PID_TEMPLATE, value); }
        }

        public string LastAuthor
        {
            get { return GetString(PID.PID_LASTAUTHOR); }
            set { SetString(PID.PID_LASTAUTHOR, value); }
        }

        /// <summary>
        /// The package code, a GUID in braces.
        /// </summary>
        public string Revision
        {
            get { return GetString(PID.PID_REVNUMBER); }
            set { SetString(PID.PID_REVNUMBER, value); }
        }

        public DateTime Printed
        {
            get { return GetDate(PID.PID_LASTPRINTED); }
            set { SetDate(PID.PID_LASTPRINTED, value); }
        }

        public DateTime Created
        {
            get { return GetDate(PID.PID_CREATE_DTM); }
            set { SetDate(PID.PID_CREATE_DTM, value); }
        }

        public DateTime Saved
        {
            get { return GetDate(PID.PID_LASTSAVE_DTM); }
            set { SetDate(PID.PID_LASTSAVE_DTM, value); }
        }

        public int Pages
        {
            get { return GetInteger(PID.PID_PAGECOUNT); }
            set { SetInteger(PID.PID_PAGECOUNT, VarEnum.VT_I4, value); }
        }

        /// <summary>
        /// The SOURCETYPE bits of the package.
        /// </summary>
        public int Words
        {
            get { return GetInteger(PID.PID_WORDCOUNT); }
            set { SetInteger(PID.PID_WORDCOUNT, VarEnum.VT_I4, value); }
        }

        public int Characters
        {
            get { return GetInteger(PID.PID_CHARCOUNT); }
            set { SetInteger(PID.PID_CHARCOUNT, VarEnum.VT_I4, value); }
        }

        public string Application
        {
            get { return GetString(PID.PID_APPNAME); }
            set { SetString(PID.PID_APPNAME, value); }
        }

        public int Security
        {
            get { return GetInteger(PID.PID_SECURITY); }
            set { SetInteger(PID.PID_SECURITY, VarEnum.VT_I4, value); }
        }

        /// <summary>
        /// Each flag reads Words afresh, so reading all three flags means three property reads.
        /// </summary>
        public bool ShortFileNames => (Words & (int) SOURCETYPE.SOURCETYPE_SHORTFILENAMES) != 0;

        public bool Compressed => (Words & (int) SOURCETYPE.SOURCETYPE_COMPRESSED) != 0;

        public bool AdministrativeImage => (Words & (int) SOURCETYPE.SOURCETYPE_ADMINIMAGE) != 0;

        public void Persist()
        {
            // Passes no database, so an error message names no file.
            Installer.TrackResult(MSI.MsiSummaryInfoPersist(msiHandle.Handle));
        }

        public void Dispose()
        {
            msiHandle.Dispose();
        }

        /// <summary>
        /// Reads a property; text is filled only for a string property.
        /// </summary>
        private VarEnum GetProperty(PID pid, out int integer, out FILETIME time, out string text)
        {
            VarEnum type;
            int length = 0;
            // The first call, with no buffer and length 0, returns the type, the integer and the
            // FILETIME and, for text, the length needed without the terminator.
            var res = MSI.MsiSummaryInfoGetProperty(msiHandle.Handle, (int) pid, out type, out integer, out time, null, ref length);
            text = string.Empty;
            // Only text needs a second call; a missing property or a number keeps text empty.
            if (res == (uint) MSIERROR.ERROR_SUCCESS && type == VarEnum.VT_LPSTR)
            {
                // One extra char holds the terminator: a Title of 'Setup' reports 5, so the buffer
                // holds 6.
                var builder = new StringBuilder(length + 1);
                length = builder.Capacity;
                res = MSI.MsiSummaryInfoGetProperty(msiHandle.Handle, (int) pid, out type, out integer, out time, builder, ref length);
                text = builder.ToString();
            }
            // A failure of either call throws, so callers only ever see successful reads.
            Installer.TrackResult(res);
            return type;
        }

        private string GetString(PID pid)
        {
            int integer;
            FILETIME time;
            string text;
            GetProperty(pid, out integer, out time, out text);
            return text;
        }

        private int GetInteger(PID pid)
        {
            int integer;
            FILETIME time;
            string text;
            var type = GetProperty(pid, out integer, out time, out text);
            // Any other type reads as 0, so a text value under an integer PID is not parsed.
            return type == VarEnum.VT_I2 || type == VarEnum.VT_I4 ? integer : 0;
        }

        private DateTime GetDate(PID pid)
        {
            int integer;
            FILETIME time;
            string text;
            if (GetProperty(pid, out integer, out time, out text) != VarEnum.VT_FILETIME)
                return DateTime.MinValue;
            // The low half is cast to uint so it is not sign-extended: a dwLowDateTime of -1 must
            // add 0xFFFFFFFF, not set all 64 bits. FromFileTime returns local time.
            return DateTime.FromFileTime(((long) time.dwHighDateTime << 32) | (uint) time.dwLowDateTime);
        }

        private void SetString(PID pid, string value)
        {
            // Text goes as VT_LPSTR with the integer and time arguments unused.
            Installer.TrackResult(MSI.MsiSummaryInfoSetProperty(msiHandle.Handle, (int) pid, (int) VarEnum.VT_LPSTR, 0, IntPtr.Zero, value));
        }

        private void SetInteger(PID pid, VarEnum type, int value)
        {
            Installer.TrackResult(MSI.MsiSummaryInfoSetProperty(msiHandle.Handle, (int) pid, (int) type, value, IntPtr.Zero, null));
        }

        private void SetDate(PID pid, DateTime value)
        {
            // ToFileTime turns local time into UTC FILETIME ticks, the inverse of GetDate's
            // FromFileTime. DateTime.MinValue, which GetDate returns for a missing date, lies
            // before the FILETIME range and makes ToFileTime throw.
            long fileTime = value.ToFileTime();
            // Splitting 0x0000000100000002 gives low 2 and high 1; the int casts keep the bit
            // patterns.
            var time = new FILETIME { dwLowDateTime = (int) fileTime, dwHighDateTime = (int) (fileTime >> 32) };
            // Uses the overload that takes the FILETIME by reference.
            Installer.TrackResult(MSI.MsiSummaryInfoSetProperty(msiHandle.Handle, (int) pid, (int) VarEnum.VT_FILETIME, 0, ref time, null));
        }

        private readonly MSIHandle msiHandle;
    }
}
