using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace IXVOTIX.Tests
{
    // What the tests share to drive the program's windows, its event hub and its private state.
    static class TestHelpers
    {
        internal const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        // Runs the message loop until done or the time is up; returns done.
        internal static bool Pump(Func<bool> done, int timeout = 20000)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!done() && sw.ElapsedMilliseconds < timeout)
            {
                Application.DoEvents();
                Thread.Sleep(1);
            }
            return done();
        }

        // The first control of the type (and match) in the tree.
        internal static T Find<T>(Control c, Func<T, bool> match = null) where T : Control
        {
            if (c is T t && (match == null || match(t)))
                return t;
            return c.Controls.Cast<Control>().Select(x => Find(x, match)).FirstOrDefault(x => x != null);
        }

        // Answers, from a Timer, the first visible window whose class has the name (a modal dialog or
        // message box, such as Mono's CommonDialog+DialogForm or MessageBox+MessageBoxForm).
        internal static void Answer(string formClass, Action<Form> answer)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == formClass);
                if (form == null) return;
                timer.Stop();
                answer(form);
            };
            timer.Start();
        }

        // A menu item of the main window by name.
        internal static ToolStripMenuItem Item(Control form, string name)
        {
            return Find<MenuStrip>(form).Items.Cast<ToolStripMenuItem>()
                .SelectMany(m => m.DropDownItems.OfType<ToolStripMenuItem>())
                .SelectMany(m => new[] { m }.Concat(m.DropDownItems.OfType<ToolStripMenuItem>()))
                .FirstOrDefault(m => m.Name == name);
        }

        // A field or property, public or not, of the object or its base classes.
        internal static object Get(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Any);
                if (f != null) return f.GetValue(o);
                PropertyInfo p = t.GetProperty(name, Any);
                if (p != null) return p.GetValue(o);
            }
            throw new MissingMemberException(name);
        }

        // Raises an EventManager event as the given panel or menu would.
        internal static void Raise(string handler, object sender, EventArgs e)
        {
            typeof(EventManager).GetMethod(handler, Any).Invoke(null, new object[] { sender, e });
        }
    }
}
