using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BitmapFontEd.Tests
{
    public class EditorTests
    {
        /// <summary>
        /// Sends a mouse event to the editor as the window system would, at the centre of a cell.
        /// </summary>
        internal static void Mouse(GfxEditor edit, string handler, MouseButtons button, int x, int y)
        {
            int cell = (edit.ClientSize.Height - 1) / 32;
            MethodInfo m = typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance,
                null, new[] { typeof(MouseEventArgs) }, null);
            m.Invoke(edit, new object[] { new MouseEventArgs(button, 1, x * cell + cell / 2, y * cell + cell / 2, 0) });
        }

        internal static void Click(GfxEditor edit, MouseButtons button, int x, int y)
        {
            Mouse(edit, "OnMouseDown", button, x, y);
            Mouse(edit, "OnMouseUp", button, x, y);
        }

        [Fact]
        public void LeftPaintsForegroundMiddlePaintsBackgroundIntoTheGlyph()
        {
            GfxEditor edit = new GfxEditor();
            BitmapChar ch = new BitmapChar(8, 8);
            edit.BitmapChar = ch;

            Mouse(edit, "OnMouseDown", MouseButtons.Left, 1, 1);
            Mouse(edit, "OnMouseMove", MouseButtons.Left, 2, 1);
            Mouse(edit, "OnMouseUp", MouseButtons.Left, 2, 1);
            Mouse(edit, "OnMouseMove", MouseButtons.None, 3, 1);
            Click(edit, MouseButtons.Left, 9, 9);

            Assert.Same(ch, edit.BitmapChar);
            Assert.True(ch.Changed);
            Assert.Equal(Color.White.ToArgb(), ch[1, 1].ToArgb());
            Assert.Equal(Color.White.ToArgb(), ch[2, 1].ToArgb());
            Assert.Equal(0, ch[3, 1].A);

            Click(edit, MouseButtons.Middle, 1, 1);
            Assert.Equal(edit.SelectedBackground, ch[1, 1]);
            Assert.Equal(Color.Transparent, edit.SelectedBackground);
        }
    }
}
