/*
 * Wraps Windows Installer record handles in disposable objects. MSIHandle holds a raw handle and
 * closes it through MSI.MsiCloseHandle. Record owns one MSIHandle and forwards each field read or
 * write to the matching MSI record function, passing the returned status codes to
 * Installer.TrackResult. Only an explicit Dispose call closes a handle; the finalizer path leaves
 * it untouched.
 */
using System;
using System.Text;

namespace MSIHelper
{
    public class MSIHandle : IDisposable
    {
        private IntPtr handle;
        public IntPtr Handle
        {
            get { return handle; }
            set { handle = value; }
        }

        public MSIHandle(IntPtr handle)
        {
            this.handle = handle;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        ~MSIHandle()
        {
            Dispose(false);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                GC.SuppressFinalize(this);
                // A zero handle has nothing to close, so the close call is skipped.
                if (handle != IntPtr.Zero)
                {
                    uint res = MSI.MsiCloseHandle(handle);
                    Installer.TrackResult(res);
                }
                // Resetting to zero makes a second Dispose call skip the close.
                handle = IntPtr.Zero;
            }
        }
    }

    public class Record : IDisposable
    {
        private readonly MSIHandle msiHandle;

        public Record(int count)
        {
            // The new record's handle is wrapped so that disposing this Record closes it.
            msiHandle = new MSIHandle(MSI.MsiCreateRecord(count));
        }

        public Record(IntPtr handle)
        {
            msiHandle = new MSIHandle(handle);
        }

        public int FieldCount
        {
            get
            {
                return (int)MSI.MsiRecordGetFieldCount(msiHandle.Handle);
            }
        }

        /// <summary>
        /// Returns the same MSIHandle instance this Record owns, so disposing it through this
        /// property also closes the record's handle.
        /// </summary>
        public MSIHandle MSIHandle
        {
            get
            {
                return msiHandle;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        public void ClearData()
        {
            Installer.TrackResult(MSI.MsiRecordClearData(msiHandle.Handle));
        }

        public int DataSize(int field)
        {
            return (int)MSI.MsiRecordDataSize(msiHandle.Handle, (uint)field);
        }

        public void SetString(int index, string data)
        {
            Installer.TrackResult(MSI.MsiRecordSetString(msiHandle.Handle, (uint)index, data));
        }

        public string GetString(int field)
        {
            // The buffer gets ten characters beyond the field's reported size; for a 5-character
            // field, capacity and the length passed in are 15.
            StringBuilder value = new StringBuilder(DataSize(field) + 10);
            uint length = (uint)value.Capacity;
            uint res = MSI.MsiRecordGetString(msiHandle.Handle, (uint)field, value, ref length);
            Installer.TrackResult(res);
            return value.ToString();
        }

        public int GetInteger(int field)
        {
            return MSI.MsiRecordGetInteger(msiHandle.Handle, (uint)field);
        }

        public void SetInteger(int field, int data)
        {
            Installer.TrackResult(MSI.MsiRecordSetInteger(msiHandle.Handle, (uint)field, data));
        }

        public bool IsNull(int field)
        {
            int res = MSI.MsiRecordIsNull(msiHandle.Handle, (uint)field);
            // A nonzero result from the MSI call means the field is null.
            return res != 0;
        }

        public byte[] GetStream(int field)
        {
            // The byte buffer is sized exactly to the field's reported data size, and that size is
            // passed by reference to the read.
            int sizeRead = DataSize(field);
            byte[] sourceByteArray = new byte[sizeRead];
            uint res = MSI.MsiRecordReadStream(msiHandle.Handle, (uint)field, sourceByteArray, ref sizeRead);
            Installer.TrackResult(res);
            return sourceByteArray;
        }

        public void SetStream(int field, string path)
        {
            Installer.TrackResult(MSI.MsiRecordSetStream(msiHandle.Handle, (uint)field, path));
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                GC.SuppressFinalize(this);
                // Closes the owned handle once, through MSIHandle's own zero check.
                msiHandle.Dispose();
            }
        }

        ~Record()
        {
            Dispose(false);
        }
    }
}
