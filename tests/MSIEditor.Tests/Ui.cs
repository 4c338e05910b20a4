using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;

namespace MSIEditor.Tests
{
    /// <summary>
    /// Runs a test body on its own UI thread and answers the modal windows it opens: message
    /// boxes (their text is kept), file dialogs (a path is typed in) and the program's own dialogs
    /// (handed to a callback). Answers are taken in order.
    /// </summary>
    public class Ui
    {
        public readonly List<string> Messages = new List<string>();
        private readonly Queue<object> answers = new Queue<object>();
        private readonly HashSet<Form> seen = new HashSet<Form>();
        private Exception failure;

        /// <summary>
        /// A DialogResult for the next message box, a path for the next file dialog, or an
        /// Action&lt;Form&gt; for the next other dialog. Unanswered message boxes get OK.
        /// </summary>
        public Ui Answer(params object[] values)
        {
            foreach(object value in values)
                answers.Enqueue(value);
            return this;
        }

        public static void Run(Action<Ui> body)
        {
            Exception failure = null;
            var thread = new Thread(() =>
            {
                var ui = new Ui();
                var timer = new System.Windows.Forms.Timer { Interval = 30 };
                timer.Tick += (s, e) => ui.Tick();
                timer.Start();
                try { body(ui); }
                catch(Exception ex) { failure = ex; }
                finally
                {
                    failure = ui.failure ?? failure;
                    timer.Dispose();
                    foreach(Form form in Application.OpenForms.Cast<Form>().ToList())
                        form.Dispose();
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if(failure != null)
                throw new Exception(failure.Message, failure);
        }

        private void Tick()
        {
            List<Form> forms = Application.OpenForms.Cast<Form>().ToList();
            // Message boxes go first: the window beneath one may not have finished loading.
            if(forms.Any(f => f.Visible && f.GetType().Name == "MessageBoxForm"))
                forms = forms.Where(f => f.GetType().Name == "MessageBoxForm").ToList();
            foreach(Form form in forms)
            {
                if(!form.Visible || !form.Modal || seen.Contains(form))
                    continue;
                seen.Add(form);
                object answer = answers.Count > 0 ? answers.Peek() : null;
                string type = form.GetType().Name;
                if(type == "MessageBoxForm")
                {
                    Messages.Add((string) Get(form, "msgbox_text"));
                    form.DialogResult = answer is DialogResult ? (DialogResult) answers.Dequeue() : DialogResult.OK;
                }
                else if(type == "DialogForm" && answer is string)
                {
                    object dialog = Get(form, "owner");
                    ((ComboBox) Get(dialog, "fileNameComboBox")).Text = (string) answers.Dequeue();
                    Later(form, () => ((Button) Get(dialog, "openSaveButton")).PerformClick());
                }
                else if(answer is Action<Form>)
                {
                    answers.Dequeue();
                    Later(form, () => ((Action<Form>) answer)(form));
                }
                else
                {
                    failure = failure ?? new Exception("No answer for " + form.Text);
                    form.DialogResult = DialogResult.Cancel;
                }
            }
        }

        /// <summary>
        /// Runs action from the form's message queue, outside the timer, so that the timer can
        /// answer the windows it opens in turn.
        /// </summary>
        private void Later(Form form, Action action)
        {
            form.BeginInvoke((MethodInvoker) delegate
            {
                try { action(); }
                catch(Exception ex) { failure = failure ?? ex; form.DialogResult = DialogResult.Cancel; }
            });
        }

        /// <summary>
        /// A private field of obj, looked up through its base types.
        /// </summary>
        public static object Get(object obj, string name)
        {
            for(Type type = obj.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if(field != null)
                    return field.GetValue(obj);
            }
            throw new MissingFieldException(obj.GetType().Name, name);
        }

        public static T Get<T>(object obj, string name)
        {
            return (T) Get(obj, name);
        }

        public static void Click(object form, string name)
        {
            object item = Get(form, name);
            if(item is ToolStripItem)
                ((ToolStripItem) item).PerformClick();
            else
                ((Button) item).PerformClick();
        }
    }

    /// <summary>
    /// Packages made with msibuild in a fresh folder for each test.
    /// </summary>
    public static class Packages
    {
        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "msieditor-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Writes each table as .idt text (name, then its tab-separated lines) into folder.
        /// </summary>
        public static void WriteTables(string folder, params string[] tables)
        {
            foreach(string table in tables)
            {
                string[] lines = table.Split('\n');
                File.WriteAllText(Path.Combine(folder, lines[0] + ".idt"), string.Join("\r\n", lines.Skip(1)) + "\r\n");
            }
        }

        public static string Build(string folder, string name, params string[] tables)
        {
            WriteTables(folder, tables);
            string path = Path.Combine(folder, name);
            MsiBuild(path, "-s", "Demo package", "Tester", "Intel;1033", "{11111111-2222-3333-4444-555555555555}");
            foreach(string table in tables)
                MsiBuild(path, "-i", Path.Combine(folder, table.Split('\n')[0] + ".idt"));
            return path;
        }

        public const string Property = "Property\nProperty\tValue\ns72\tl0\nProperty\tProperty\nProductName\tDemo\nProductVersion\t1.0";
        public const string Number = "Number\nId\tCount\tNote\ns20\tI2\tS40\nNumber\tId\nfirst\t5\tone\nsecond\t7\ttwo";
        public const string Dialog = "Dialog\nDialog\tHCentering\tVCentering\tWidth\tHeight\tAttributes\tTitle\tControl_First\tControl_Default\tControl_Cancel\n"
            + "s72\ti2\ti2\ti2\ti2\tI4\tL128\ts50\tS50\tS50\nDialog\tDialog\nWelcomeDlg\t50\t50\t370\t270\t3\tWelcome\tNext\tNext\tCancel\nExitDlg\t50\t50\t370\t270\t3\tDone\tFinish\tFinish\tFinish";

        /// <summary>
        /// The usual test package: Property, Number and Dialog tables, and a Binary table with one
        /// stream.
        /// </summary>
        public static string Standard(string folder)
        {
            Directory.CreateDirectory(Path.Combine(folder, "Binary"));
            File.WriteAllBytes(Path.Combine(folder, "Binary", "Logo.ibd"), new byte[] { 1, 2, 3, 4 });
            return Build(folder, "test.msi", Property, Number, Dialog, "Binary\nName\tData\ns72\tv0\nBinary\tName\nLogo\tLogo.ibd");
        }

        private static void MsiBuild(params string[] args)
        {
            var info = new ProcessStartInfo("msibuild", string.Join(" ", args.Select(a => "\"" + a + "\""))) { UseShellExecute = false, WorkingDirectory = Path.GetDirectoryName(args[0]) };
            using(Process process = Process.Start(info))
            {
                process.WaitForExit();
                if(process.ExitCode != 0)
                    throw new Exception("msibuild failed");
            }
        }
    }
}
