/*
 * Drives the GarlaRen bar on a shown form. Setting Value and simulated mouse drags both resize the
 * private drawn rectangle Rect in proportion to MaxValue and raise OnValueChange. Values out of
 * range throw, and moves after release are ignored. The private mouse handlers are invoked by
 * reflection with the bar as sender.
 */
using System.Reflection;
using System.Windows.Forms;
using Norvatro.Control;
using Xunit;

namespace Tests
{
    public class NorvatroControlTests
    {
        [Fact]
        public void ValueAndDragMoveTheBarAndRaiseValueChange()
        {
            using (var form = new Form())
            {
                var bar = new GarlaRen { MaxValue = 200, MinValue = 0 };
                form.Controls.Add(bar);
                form.Show();
                int raised = 0;
                bar.OnValueChange += () => raised++;

                bar.Value = 50;
                // Width is Value/MaxValue of the control width in integer arithmetic: a width of
                // 100 would give 100×50/200 = 25.
                Assert.Equal(bar.Width * 50 / 200, BarWidth(bar));
                Assert.Equal(1, raised);
                // 201 is above MaxValue 200, so the setter throws a plain System.Exception.
                Assert.Throws<System.Exception>(() => bar.Value = 201);

                // 按下并拖动：值按位置比例变化
                Invoke(bar, "GarlaRen_MouseDown", new MouseEventArgs(MouseButtons.Left, 1, 10, 5, 0));
                Invoke(bar, "GarlaRen_MouseMove", new MouseEventArgs(MouseButtons.Left, 0, bar.Width / 2, 5, 0));
                // Value is the mouse X over the width, times MaxValue: with a width of 100,
                // 50×200/100 = 100.
                Assert.Equal(bar.Width / 2 * 200 / bar.Width, bar.Value);
                Assert.Equal(bar.Width / 2, BarWidth(bar));
                Assert.Equal(2, raised);

                // 松开后移动不再改变值
                Invoke(bar, "GarlaRen_MouseUp", new MouseEventArgs(MouseButtons.Left, 1, 10, 5, 0));
                Invoke(bar, "GarlaRen_MouseMove", new MouseEventArgs(MouseButtons.None, 0, 3, 5, 0));
                Assert.Equal(2, raised);

                // 值回到 0：原来的条擦掉
                bar.Value = 0;
                // Sampled from the screen, so this checks what was painted after the bar shrank to
                // zero.
                Assert.Equal(bar.BackColor.ToArgb(), PreviewFormTests.OnScreen(bar, 2, bar.Height / 2).ToArgb());
            }
        }

        static int BarWidth(GarlaRen bar)
        {
            var rect = (System.Drawing.Rectangle)typeof(GarlaRen).GetField("Rect", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(bar);
            return rect.Width;
        }

        static void Invoke(GarlaRen bar, string name, MouseEventArgs e)
        {
            typeof(GarlaRen).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(bar, new object[] { bar, e });
        }
    }
}
