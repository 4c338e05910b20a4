using System;

namespace MSIHelper
{
    /// <summary>
    /// Owns one database handle, or the handle of a session opened on a package.
    /// </summary>
    public class Database : IDisposable
    {
        public Database(IntPtr handle)
        {
            msiHandle = new MSIHandle(handle);
        }

        public Database(string path, MSIDBOPEN mode)
        {
            IntPtr handle;
            this.path = path;
            var res = MSI.MsiOpenDatabase(path, (IntPtr) (int) mode, out handle);
            Installer.TrackResult(this, res);
            msiHandle = new MSIHandle(handle);
        }

        public MSIHandle MSIHandle => msiHandle;

        /// <summary>
        /// The file opened, or null for a wrapped handle.
        /// </summary>
        public string Path => path;

        public View OpenView(string sql)
        {
            return new View(this, sql);
        }

        public void Export(string table, string folder, string file)
        {
            Installer.TrackResult(this, MSI.MsiDatabaseExport(msiHandle.Handle, table, folder, file));
        }

        public void Import(string folder, string file)
        {
            Installer.TrackResult(this, MSI.MsiDatabaseImport(msiHandle.Handle, folder, file));
        }

        /// <summary>
        /// Merges the tables of other into this database; conflicting rows make it fail.
        /// </summary>
        public void Merge(Database other)
        {
            Installer.TrackResult(this, MSI.MsiDatabaseMerge(msiHandle.Handle, other.MSIHandle.Handle, null));
        }

        public void Commit()
        {
            Installer.TrackResult(this, MSI.MsiDatabaseCommit(msiHandle.Handle));
        }

        public UIPreview EnableUIPreview()
        {
            IntPtr preview;
            Installer.TrackResult(this, MSI.MsiEnableUIPreview(msiHandle.Handle, out preview));
            return new UIPreview(preview);
        }

        /// <summary>
        /// Runs an action in the session this object holds (see Package.Open).
        /// </summary>
        public void DoAction(string action)
        {
            Installer.TrackResult(this, MSI.MsiDoAction(msiHandle.Handle, action));
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            msiHandle.Dispose();
        }

        private readonly MSIHandle msiHandle;
        private readonly string path;
    }
}
