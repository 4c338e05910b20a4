/*
 * Wraps a Windows Installer view handle. It opens a view from SQL on a Database, executes it with
 * or without a parameter record, fetches rows as Record objects, modifies rows, and reads column
 * info and validation errors. A typical sequence is construct, Execute, Fetch until null, then
 * Close and Dispose. Result codes go to Installer.TrackResult; the owning Database is passed along
 * for the open, the parameterless execute and modify.
 */
using System;
using System.ComponentModel;
using System.Text;

namespace MSIHelper
{
    public class View : IDisposable
    {
        /// <summary>
        /// Takes over an existing handle without setting database. Later TrackResult calls that
        /// pass it therefore receive null.
        /// </summary>
        public View(IntPtr handle)
        {
            msiHandle = new MSIHandle(handle);
        }

        public View(Database db, string sql)
        {
            IntPtr viewHandle;

            var res = MSI.MsiDatabaseOpenView(db.MSIHandle.Handle, sql, out viewHandle);
            Installer.TrackResult(db, res);

            database = db;
            msiHandle = new MSIHandle(viewHandle);
        }

        public MSIHandle MSIHandle => msiHandle;

        public void Dispose()
        {
            Dispose(true);
        }

        public void Execute()
        {
            var res = MSI.MsiViewExecute(msiHandle.Handle, IntPtr.Zero);
            Installer.TrackResult(database, res);
        }

        public void Execute(Record args)
        {
            var res = MSI.MsiViewExecute(msiHandle.Handle, args.MSIHandle.Handle);
            Installer.TrackResult(res);
        }

        public void Close()
        {
            var res = MSI.MsiViewClose(msiHandle.Handle);
            Installer.TrackResult(res);
        }

        public Record Fetch()
        {
            IntPtr recordHandle;
            var res = MSI.MsiViewFetch(msiHandle.Handle, out recordHandle);
            // Success wraps the row handle. ERROR_NO_MORE_ITEMS ends the rows quietly with null.
            // Any other code goes to TrackResult, and if that returns, null is returned as well.
            if ((uint) MSIERROR.ERROR_SUCCESS == res)
                return new Record(recordHandle);
            if (MSIERROR.ERROR_NO_MORE_ITEMS != (MSIERROR) res)
                Installer.TrackResult(res);

            return null;
        }

        public void Modify(MSIMODIFY modify, Record record)
        {
            var res = MSI.MsiViewModify(msiHandle.Handle, modify, record.MSIHandle.Handle);
            // TrackResult is called only when the result is a failure.
            if (res != (uint) MSIERROR.ERROR_SUCCESS)
                Installer.TrackResult(database, res);
        }

        public string GetError()
        {
            // The buffer has room for the column names, so the call reports the error itself.
            var builder = new StringBuilder(256);
            uint length = (uint) builder.Capacity;
            var res = MSI.MsiViewGetError(msiHandle.Handle, builder, ref length);

            // Takes the field whose name is the result's ToString on the result's own type. It
            // returns that field's Description if there is one, otherwise the name itself.
            var fi = res.GetType().GetField(res.ToString());
            var attributes = fi.GetCustomAttributes(typeof(DescriptionAttribute), true) as DescriptionAttribute[];
            if (attributes != null && attributes.Length > 0)
                return attributes[0].Description;

            return res.ToString();
        }

        private readonly MSIHandle msiHandle;
        private readonly Database database;

        private void Dispose(bool disposing)
        {
            if (!disposing)
                return;

            // Only the Dispose() path does work here: it suppresses finalization and releases the
            // handle. The finalizer's Dispose(false) returns at once.
            GC.SuppressFinalize(this);

            msiHandle.Dispose();
        }

        ~View()
        {
            Dispose(false);
        }

        #region Attributes
        
        /// <summary>
        /// column_name = MSICOLINFO_NAMES or MSICOLINFO_TYPES 
        /// MSICOLINFO_NAMES names of all columns in the view, where each name is a null character ('\0') terminated character string. 
        /// MSICOLINFO_TYPES data type attributes of all the columns in that view, each packed into an integer.
        /// 
        /// <example>
        /// record = view[MSICOLINFO.MSICOLINFO_NAMES];
        /// </example>
        /// </summary>
        /// <value>The record.</value>
        public virtual Record this[MSICOLINFO msiColInfo]
        {
            get
            {
                IntPtr handle;
                var res = MSI.MsiViewGetColumnInfo(msiHandle.Handle, msiColInfo, out handle);
                // On success the column-info record is returned. Otherwise the code goes to
                // TrackResult, and null comes back if that call returns.
                if (((uint) MSIERROR.ERROR_SUCCESS) == res)
                    return new Record(handle);

                Installer.TrackResult(res);
                return null;
            }
        }
        #endregion
    }
}
