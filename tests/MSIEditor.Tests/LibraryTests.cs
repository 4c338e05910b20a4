/*
 * Calls the library without a window: Package on a real package, on a text file and on a missing
 * path, then a Database export and import round trip, HandleException at each severity, and
 * ColumnTag's parsing of column type strings. Only the logging test needs Ui.Run, because one of
 * its severities shows a message box. Each test makes its own folder through Packages.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using MSIEditor.Utility;
using MSIHelper;
using Xunit;

namespace MSIEditor.Tests
{
    public class LibraryTests
    {
        [Fact]
        public void PackageCallsTakeAPackageAndRefuseAnythingElse()
        {
            string folder = Packages.NewFolder();
            // Every call on the standard package must finish without throwing. The advertise calls
            // write their scripts into the test's folder.
            var package = new Package(Packages.Standard(folder));
            package.Verify();
            package.Install();
            package.AdvertiseProduct(Path.Combine(folder, "script.aas"), null, 1033);
            package.AdvertiseProduct(Path.Combine(folder, "script.aas"), null, 1033, MSIARCHITECTUREFLAGS.MSIARCHITECTUREFLAGS_X86, MSIADVERTISEOPTIONS.MSIADVERTISEOPTIONS_NONE);
            package.AdvertiseProduct(ADVERTISEFLAGS.ADVERTISEFLAGS_USERASSIGN, null, 1033, MSIARCHITECTUREFLAGS.MSIARCHITECTUREFLAGS_CURRENT, MSIADVERTISEOPTIONS.MSIADVERTISEOPTIONS_INSTANCE);
            package.Open().Dispose();

            string text = Path.Combine(folder, "text.msi");
            File.WriteAllText(text, "no package");
            // Failures come out as Win32Exception carrying the Windows Installer result in
            // NativeErrorCode. A file that exists but is no package gives a different code from a
            // path that is missing.
            Assert.Equal(1620, Assert.Throws<Win32Exception>(() => new Package(text).Verify()).NativeErrorCode);
            Assert.Equal(1620, Assert.Throws<Win32Exception>(() => new Package(text).Install()).NativeErrorCode);
            Assert.Equal(1619, Assert.Throws<Win32Exception>(() => new Package(Path.Combine(folder, "missing.msi")).Open()).NativeErrorCode);
        }

        [Fact]
        public void AnExportedTableImportsIntoANewDatabase()
        {
            string folder = Packages.NewFolder();
            string created = Path.Combine(folder, "new.msi");
            using(var source = new Database(Packages.Standard(folder), MSIDBOPEN.MSIDBOPEN_READONLY))
                source.Export("Number", folder, "Number.out");
            // MSIDBOPEN_CREATE starts an empty database. Without the Commit below, the imported
            // table would not be written to the file.
            using(var database = new Database(created, MSIDBOPEN.MSIDBOPEN_CREATE))
            {
                database.Import(folder, "Number.out");
                database.Commit();
            }
            using(var database = new Database(created, MSIDBOPEN.MSIDBOPEN_READONLY))
            using(var view = database.OpenView("SELECT `Id`, `Count` FROM `Number` ORDER BY `Count`"))
            {
                view.Execute();
                // Ordering by Count puts the row with 5 ("first") before the row with 7
                // ("second").
                MSIHelper.Record first = view.Fetch();
                Assert.Equal("first", first.GetString(1));
                Assert.Equal(5, first.GetInteger(2));
                // The types record of the view shows that the import kept Count's I2 type.
                Assert.Equal("I2", view[MSICOLINFO.MSICOLINFO_TYPES].GetString(2));
                Assert.Equal("second", view.Fetch().GetString(1));
                // Fetch returns null after the last row.
                Assert.Null(view.Fetch());
            }
        }

        [Fact]
        public void ErrorsAreLoggedBesideTheProgramByTheirSeverity()
        {
            // The log file lies in the program's startup folder.
            string log = Path.Combine(Application.StartupPath, "LogFile.log");
            // A new GUID makes each run's lines unique, because the log file keeps lines from
            // earlier runs.
            string mark = Guid.NewGuid().ToString();
            Ui.Run(ui =>
            {
                // DoNothing writes nothing. The default severity only logs. ContinueMessage logs
                // and also shows a message box, which Ui answers and records.
                new Exception("quiet " + mark).HandleException(SeverityType.DoNothing);
                new Exception("logged " + mark).HandleException();
                new Exception("shown " + mark).HandleException(SeverityType.ContinueMessage);
                Assert.Equal("shown " + mark, Assert.Single(ui.Messages));
            });
            string text = File.ReadAllText(log);
            Assert.DoesNotContain("quiet " + mark, text);
            Assert.Contains("logged " + mark, text);
            Assert.Contains("shown " + mark, text);

            // An event log or a log file that cannot be written is passed over.
            File.Move(log, log + ".keep");
            // A directory at the log's path makes writing the log file fail.
            Directory.CreateDirectory(log);
            // Mono's event log is pointed at a place under /dev/null, where nothing can be
            // created, so the event log write fails too.
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:/dev/null/events");
            try
            {
                // HandleException has to return without throwing even when both writes fail.
                new Exception("lost " + mark).HandleException();
            }
            finally
            {
                // The finally block puts back the setting, the directory and the log file, even if
                // HandleException throws.
                Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", null);
                Directory.Delete(log);
                File.Move(log + ".keep", log);
            }
        }

        [Fact]
        public void ColumnTagReadsKindNullabilityAndSize()
        {
            // Lowercase letters give Not Nullable and uppercase letters give Nullable. The letter
            // sets the kind, and the digits give the size.
            Assert.Equal("String, Not Nullable, 72", new ColumnTag("s72").ToString());
            // A size of 0 is shown as -1.
            Assert.Equal("String, Nullable, -1", new ColumnTag("L0").ToString());
            Assert.Equal("Integer, Nullable, 2", new ColumnTag("I2").ToString());
            Assert.Equal("Binary, Not Nullable, -1", new ColumnTag("v0").ToString());
            // A size that is not a number is also shown as -1.
            Assert.Equal("TemporaryInteger, Not Nullable, -1", new ColumnTag("jx").ToString());
            Assert.True(new ColumnTag("s72").Equals(new ColumnTag("s72")));
            // Equals compares tags case by case, so s72 and S72 differ.
            Assert.False(new ColumnTag("s72").Equals(new ColumnTag("S72")));
        }
    }
}
