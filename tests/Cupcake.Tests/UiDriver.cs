using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using ObviRex.Cupcake;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace Cupcake.Tests
{
    /// <summary>
    /// Drives the program's forms from inside the test process: each step waits until the newest
    /// open form fits it, then acts on that form as a user would. Runs the program's own start.
    /// </summary>
    public sealed class UiDriver
    {
        private readonly Queue<KeyValuePair<Func<Form, bool>, Action<Form>>> m_Steps = new Queue<KeyValuePair<Func<Form, bool>, Action<Form>>>();
        private readonly List<string> m_Seen = new List<string>();

        /// <summary>The forms that came up, as type(caption).</summary>
        public string Seen
        {
            get { return string.Join(", ", m_Seen.ToArray()); }
        }

        public static readonly Assembly Program = typeof(ObviRex.Cupcake.Main).Assembly;

        /// <summary>
        /// Forgets what earlier runs stored (EULA answer, e-mail, options), as on a first start.
        /// </summary>
        public static void ClearRegistry()
        {
            Registry.CurrentUser.DeleteSubKeyTree("cc", false);
        }

        /// <summary>
        /// Points the program's settings file at the url until the returned object is disposed.
        /// </summary>
        public static IDisposable UseServer(string url)
        {
            string path = Path.Combine(Path.GetDirectoryName(Program.Location), "wsurl.txt");
            string saved = File.ReadAllText(path);
            File.WriteAllText(path, "// test\n" + url + "cs.asmx\n");
            return new Restore(delegate { File.WriteAllText(path, saved); });
        }

        public UiDriver When<T>(Action<T> action) where T : Form
        {
            return When(f => f is T, f => action((T)f));
        }

        public UiDriver When(Func<Form, bool> fits, Action<Form> action)
        {
            m_Steps.Enqueue(new KeyValuePair<Func<Form, bool>, Action<Form>>(fits, action));
            return this;
        }

        /// <summary>Accepts the EULA as a user does, with its Accept menu item.</summary>
        public UiDriver AcceptEula()
        {
            return When<Eula>(eula => Field<MenuItem>(eula, "acceptMenuItem").PerformClick());
        }

        /// <summary>A message box with the given caption; its text is handed to the check.</summary>
        public UiDriver WhenMessage(string caption, Action<string> check)
        {
            return When(f => f.GetType().Name == "MessageBoxForm" && f.Text == caption, f =>
            {
                check(MessageText(f));
                f.Close();
            });
        }

        public static string MessageText(Form box)
        {
            return (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
        }

        /// <summary>
        /// Presses a key on the form (F1 and F2 are a CommonForm's soft keys), once the step has
        /// returned, since the key may open a modal form.
        /// </summary>
        public static void Press(Form form, Keys key)
        {
            Post(form, delegate { Call(form, "OnKeyDown", new KeyEventArgs(key)); });
        }

        /// <summary>Clicks the form's menu item (a field of the form) once the step has returned.</summary>
        public static void Click(Form form, string menuItem)
        {
            Post(form, Field<MenuItem>(form, menuItem).PerformClick);
        }

        /// <summary>
        /// Runs the action once the step has returned; what it throws fails the run (Mono would
        /// keep the exceptions of BeginInvoke to itself).
        /// </summary>
        public static void Post(Form form, MethodInvoker action)
        {
            form.BeginInvoke(new MethodInvoker(delegate
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Application.OnThreadException(e is TargetInvocationException ? e.InnerException : e);
                }
            }));
        }

        /// <summary>
        /// Runs start on this thread (it shows the forms modally) and the steps as their forms come
        /// up; fails when a step's form does not come within the time. On a failure the forms are
        /// closed one a tick, the newest first, so that each modal loop ends before the form under it.
        /// </summary>
        public void Run(Action start, int seconds = 20)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(seconds);
            bool busy = false;
            string failure = null;
            Action<string> fail = delegate(string why)
            {
                failure = failure ?? why;
                m_Steps.Clear();
                for (int i = Application.OpenForms.Count - 1; i >= 0; i--)
                {
                    if (Application.OpenForms[i].Visible)
                    {
                        Application.OpenForms[i].Close();
                        return;
                    }
                }
            };
            ThreadExceptionEventHandler thrown = delegate(object sender, ThreadExceptionEventArgs e) { fail(e.Exception.ToString()); };
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                if (busy)
                {
                    return;
                }
                if (failure != null || DateTime.UtcNow > end)
                {
                    fail("steps left: " + m_Steps.Count + "; forms seen: " + Seen);
                    return;
                }
                Form form = Application.OpenForms.Count == 0 ? null : Application.OpenForms[Application.OpenForms.Count - 1];
                if (form == null || !form.Visible)
                {
                    return;
                }
                string name = form.GetType().Name + "(" + form.Text + ")";
                if (!m_Seen.Contains(name))
                {
                    m_Seen.Add(name);
                }
                if (m_Steps.Count > 0 && m_Steps.Peek().Key(form))
                {
                    busy = true;
                    try
                    {
                        m_Steps.Dequeue().Value(form);
                    }
                    catch (Exception e)
                    {
                        fail(e.ToString());
                    }
                    busy = false;
                }
            };
            Application.ThreadException += thrown;
            timer.Start();
            try
            {
                start();
            }
            finally
            {
                timer.Dispose();
                Application.ThreadException -= thrown;
            }
            Assert.True(failure == null, failure);
            Assert.True(m_Steps.Count == 0, "steps left: " + m_Steps.Count + "; forms seen: " + Seen);
        }

        /// <summary>Runs the program from its start, as its command does.</summary>
        public void RunProgram(int seconds = 20)
        {
            MethodInfo main = Program.GetType("ObviRex.Cupcake.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            Run(delegate { main.Invoke(null, null); }, seconds);
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public static void Call(object owner, string name, params object[] arguments)
        {
            owner.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(owner, arguments);
        }

        private sealed class Restore : IDisposable
        {
            private readonly Action m_Action;
            public Restore(Action action) { m_Action = action; }
            public void Dispose() { m_Action(); }
        }
    }
}
