using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Tests
{
    /// <summary>
    /// Runs each test in a working folder of its own, removed afterwards.
    /// </summary>
    public abstract class FolderTest : IDisposable
    {
        private readonly string oldFolder = Environment.CurrentDirectory;
        protected readonly string Folder = Path.Combine(Path.GetTempPath(), "ixtazo-" + Guid.NewGuid().ToString("N"));

        protected FolderTest()
        {
            Directory.CreateDirectory(Folder);
            Environment.CurrentDirectory = Folder;
        }

        public virtual void Dispose()
        {
            Environment.CurrentDirectory = oldFolder;
            Directory.Delete(Folder, true);
        }
    }

    /// <summary>
    /// Runs PerFinMan's windows where dbAF makes PersonalMoneyManager.mdb from the schema script,
    /// and reaches their controls as the Designer names them.
    /// </summary>
    public abstract class FormTest : FolderTest
    {
        private readonly List<Form> forms = new List<Form>();

        protected FormTest()
        {
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PersonalMoneyManager.sql"), Path.Combine(Folder, "PersonalMoneyManager.sql"));
        }

        protected T Open<T>() where T : Form, new()
        {
            T form = new T();
            forms.Add(form);
            form.Show();
            Application.DoEvents();
            return form;
        }

        protected static T Get<T>(Form form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        protected static void Set(Form form, string name, string text)
        {
            Get<Control>(form, name).Text = text;
        }

        protected static void Click(Form form, string name)
        {
            object control = form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
            control.GetType().GetMethod("PerformClick").Invoke(control, null);
        }

        protected static DataTable Rows(Form form)
        {
            return (DataTable)Get<DataGridView>(form, "dgvTotal").DataSource;
        }

        /// <summary>
        /// Runs the action, answers the message box it shows and gives back the box's text (null
        /// when none was shown). Mono's message box is a form of its own.
        /// </summary>
        protected static string Answer(DialogResult answer, Action action)
        {
            string text = null;
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += delegate
                {
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                    if (box == null)
                        return;
                    timer.Stop();
                    text = (string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
                    box.DialogResult = answer;
                };
                timer.Start();
                action();
            }
            return text;
        }

        public override void Dispose()
        {
            foreach (Form form in forms)
                form.Dispose();
            base.Dispose();
        }
    }
}
