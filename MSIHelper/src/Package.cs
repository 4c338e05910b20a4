/*
 * Wraps one installer package path and runs installer operations against it: advertising,
 * installing, opening and verifying. Each method passes the stored path to the matching MSI native
 * call and hands the returned code to Installer.TrackResult. The Open overloads then wrap the
 * returned handle in a Database.
 */
using System;

namespace MSIHelper
{
    public class Package
    {
        public Package(string packagePath)
        {
            m_path = packagePath;
        }

        public string Path => m_path;

        public void AdvertiseProduct(string scriptFilePath, string transforms, int language)
        {
            var res = MSI.MsiAdvertiseProduct(m_path, scriptFilePath, transforms, language);
            Installer.TrackResult(res);
        }

        public void AdvertiseProduct(string scriptFilePath, string transforms, int language, MSIARCHITECTUREFLAGS platform, MSIADVERTISEOPTIONS options)
        {
            var res = MSI.MsiAdvertiseProductEx(m_path, scriptFilePath, transforms, language, (int) platform,
                (int) options);
            Installer.TrackResult(res);
        }

        /// <summary>
        /// This overload passes flags as an int where the other one passes a script path. A value
        /// of 0 or 1 then selects machine or user assignment instead of naming a script file.
        /// </summary>
        public void AdvertiseProduct(ADVERTISEFLAGS flags, string transforms, int language,
            MSIARCHITECTUREFLAGS platform, MSIADVERTISEOPTIONS options)
        {
            var res = MSI.MsiAdvertiseProductEx(m_path, (int) flags, transforms, language, (int) platform, (int) options);
            Installer.TrackResult(res);
        }

        public void Install()
        {
            // Passes an empty string, not null, as the command line.
            Install("");
        }

        public void Install(string commandLine)
        {
            var res = MSI.MsiInstallProduct(m_path, commandLine);
            Installer.TrackResult(res);
        }

        public Database Open()
        {
            IntPtr handle;
            var res = MSI.MsiOpenPackage(m_path, out handle);
            Installer.TrackResult(res);
            // The Database is built from the handle only after TrackResult has been given the
            // result code.
            return new Database(handle);
        }

        public Database Open(MSIOPENPACKAGEFLAGS options)
        {
            IntPtr handle;
            var res = MSI.MsiOpenPackageEx(m_path, (int) options, out handle);
            Installer.TrackResult(res);
            return new Database(handle);
        }

        public void Verify()
        {
            var res = MSI.MsiVerifyPackage(m_path);
            Installer.TrackResult(res);
        }

        private readonly string m_path;
    }
}
