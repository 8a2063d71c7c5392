using System;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace IXVOTIX.Tests
{
    public class GraphicsMultimeterTests
    {
        static T Find<T>(Control root, Func<T, bool> match) where T : Control
        {
            foreach (Control c in root.Controls)
            {
                if (c is T t && match(t)) return t;
                T found = Find(c, match);
                if (found != null) return found;
            }
            return null;
        }

        static ToolStripItem Item(ToolStripItemCollection items, string name)
        {
            foreach (ToolStripItem i in items)
            {
                if (i.Name == name) return i;
                ToolStripItem found = i is ToolStripMenuItem m ? Item(m.DropDownItems, name) : null;
                if (found != null) return found;
            }
            return null;
        }

        static bool Pump(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(15);
            while (!done() && DateTime.Now < end) { Application.DoEvents(); Thread.Sleep(10); }
            return done();
        }

        [Fact]
        public void DemoStartShowsReadingsThenOverRangeSign()
        {
            AppMainForm form = new AppMainForm();
            form.Show();
            MenuStrip menu = Find<MenuStrip>(form, m => true);
            Item(menu.Items, "miSettingsDemo").PerformClick();
            Assert.True(Pump(() => AppMainForm.IsDemoMode));
            Item(menu.Items, "miModesMultimeter").PerformClick();
            PanelGraphicsMultimeterDemo view = Find<PanelGraphicsMultimeterDemo>(form, v => true);
            Assert.NotNull(view);
            Find<Button>(form, b => "Start".Equals(b.Tag) && b.Visible).PerformClick();
            // Demo channel A holds a steady +12.7 V on the 20 V range (two decimals).
            Assert.True(Pump(() => view.ReadoutText(0) != ""));
            Assert.Matches(@"^12\.\d\d V$", view.ReadoutText(0));
            // One range narrower (10 V) saturates it: over range.
            Find<Button>(Find<PanelControlMultimeterDemo>(form, p => true), b => b.Name == "ButtonDown").PerformClick();
            Assert.True(Pump(() => view.ReadoutText(0) == "OL V"), view.ReadoutText(0));
            Find<Button>(form, b => "Stop".Equals(b.Tag) && b.Visible).PerformClick();
            form.Hide();
        }
    }
}
