/*
 * Drives a GfxEditor by calling its protected mouse handlers through reflection and clicking
 * CopyMenu's items, then checks the glyph it paints into; the last test checks AlphaColourDialog
 * on its own. The helpers take cell coordinates, which Mouse turns into control pixels with the
 * editor's own cell formula. Choose sets the copy menu's mode or gravity before the next left
 * click acts on it. The copy buffer lives in the editor, so a test marks in one glyph, assigns
 * another and pastes there. The assembly attribute runs the tests of every class one at a time.
 */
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
            // Same formula as GfxEditor.Cell: the 304-pixel-high client gives (304 - 1) / 32 = 9,
            // so cell (1, 1) is hit at pixel (13, 13).
            int cell = (edit.ClientSize.Height - 1) / 32;
            // The handlers are protected, so they are looked up on Control with NonPublic;
            // invoking that base MethodInfo still dispatches to GfxEditor's override.
            MethodInfo m = typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance,
                null, new[] { typeof(MouseEventArgs) }, null);
            m.Invoke(edit, new object[] { new MouseEventArgs(button, 1, x * cell + cell / 2, y * cell + cell / 2, 0) });
        }

        internal static void Click(GfxEditor edit, MouseButtons button, int x, int y)
        {
            // Down then up: a paint stops at the up, and in mark mode the up ends the mark and
            // copies it.
            Mouse(edit, "OnMouseDown", button, x, y);
            Mouse(edit, "OnMouseUp", button, x, y);
        }

        /// <summary>
        /// Clicks an item of the editor's copy menu, named by its field in CopyMenu.
        /// </summary>
        internal static void Choose(GfxEditor edit, string item)
        {
            BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
            // Both fields are private, so the menu is fetched from the editor and the item from
            // the menu; PerformClick runs the item's handler as a user's click would.
            object menu = typeof(GfxEditor).GetField("m_copyMenu", flags).GetValue(edit);
            ((MenuItem)typeof(CopyMenu).GetField(item, flags).GetValue(menu)).PerformClick();
        }

        /// <summary>
        /// Marks and copies the cells from (x0, y0) to (x1, y1) by a left drag.
        /// </summary>
        internal static void Mark(GfxEditor edit, int x0, int y0, int x1, int y1)
        {
            // In mark mode the next left press starts a mark instead of painting.
            Choose(edit, "m_mark");
            Mouse(edit, "OnMouseDown", MouseButtons.Left, x0, y0);
            // The move only sets the mark's far corner; its button is not looked at, since the
            // editor checks only its marking flag.
            Mouse(edit, "OnMouseMove", MouseButtons.Left, x1, y1);
            // The up copies the marked cells, clipped to the glyph, and sets the menu back to no
            // mode.
            Mouse(edit, "OnMouseUp", MouseButtons.Left, x1, y1);
        }

        [Fact]
        public void LeftPaintsForegroundMiddlePaintsBackgroundIntoTheGlyph()
        {
            GfxEditor edit = new GfxEditor();
            BitmapChar ch = new BitmapChar(8, 8);
            edit.BitmapChar = ch;

            // The press at (1, 1) paints white, the move drags the paint to (2, 1), and the up
            // clears the painting button, so the later move to (3, 1) paints nothing.
            Mouse(edit, "OnMouseDown", MouseButtons.Left, 1, 1);
            Mouse(edit, "OnMouseMove", MouseButtons.Left, 2, 1);
            Mouse(edit, "OnMouseUp", MouseButtons.Left, 2, 1);
            Mouse(edit, "OnMouseMove", MouseButtons.None, 3, 1);
            // With 9-pixel cells, cell (9, 9) lies at pixel (85, 85), outside the 8x8 glyph, so
            // CellAt gives false and nothing is painted.
            Click(edit, MouseButtons.Left, 9, 9);

            Assert.Same(ch, edit.BitmapChar);
            Assert.True(ch.Changed);
            // Compared by ToArgb because Color equality also compares the known-colour name, so
            // Color.White would not equal an unnamed white.
            Assert.Equal(Color.White.ToArgb(), ch[1, 1].ToArgb());
            Assert.Equal(Color.White.ToArgb(), ch[2, 1].ToArgb());
            Assert.Equal(0, ch[3, 1].A);

            // The middle button paints the background colour, Transparent until its swatch changes
            // it.
            Click(edit, MouseButtons.Middle, 1, 1);
            Assert.Equal(edit.SelectedBackground, ch[1, 1]);
            Assert.Equal(Color.Transparent, edit.SelectedBackground);
        }
    
        [Fact]
        public void MarkedCellsOfOneGlyphPasteIntoAnother()
        {
            GfxEditor edit = new GfxEditor();
            BitmapChar a = new BitmapChar(8, 8);
            a[1, 1] = Color.Red;
            a[2, 2] = Color.Blue;
            edit.BitmapChar = a;
            // Marking copies a 2x2 block; a left press in mark mode does not paint, which the
            // blank (1, 2) shows.
            Mark(edit, 1, 1, 2, 2);
            Assert.Equal(0, a[1, 2].A);

            BitmapChar b = new BitmapChar(8, 8);
            // The copy buffer is kept across the change of glyph.
            edit.BitmapChar = b;
            Choose(edit, "m_paste");
            // Default gravity leaves the anchor at the copy's top-left, so the block lands on (4,
            // 4) to (5, 5) and (6, 6) stays blank.
            Click(edit, MouseButtons.Left, 4, 4);
            Assert.True(b.Changed);
            Assert.Equal(Color.Red, b[4, 4]);
            Assert.Equal(Color.Blue, b[5, 5]);
            Assert.Equal(0, b[6, 6].A);

            // The paste is done: the next click paints again.
            Click(edit, MouseButtons.Left, 0, 0);
            Assert.Equal(Color.White.ToArgb(), b[0, 0].ToArgb());
        }

        [Theory]
        [InlineData("m_topLeft", 4, 4)]
        [InlineData("m_topRight", 2, 4)]
        [InlineData("m_bottomLeft", 4, 2)]
        [InlineData("m_bottomRight", 2, 2)]
        [InlineData("m_centre", 3, 3)]
        public void GravityAnchorsTheCopyAtTheClickedCell(string gravity, int left, int top)
        {
            GfxEditor edit = new GfxEditor();
            BitmapChar a = new BitmapChar(8, 8);
            a[0, 0] = Color.Red;
            a[2, 2] = Color.Blue;
            edit.BitmapChar = a;
            // Dragged up and left, from the bottom-right corner of the 3x3 copy.
            Mark(edit, 2, 2, 0, 0);

            BitmapChar b = new BitmapChar(8, 8);
            edit.BitmapChar = b;
            // For the 3x3 copy pasted at (4, 4): top-right moves x by 3 - 1 = 2, giving left 2;
            // bottom-left moves y the same way; centre moves both by 3 / 2 = 1, giving (3, 3). Red
            // stays at the copy's (0, 0) and blue at (2, 2) whatever the drag direction, because
            // MarkedCells orders the corners.
            Choose(edit, gravity);
            Choose(edit, "m_paste");
            Click(edit, MouseButtons.Left, 4, 4);
            Assert.Equal(Color.Red, b[left, top]);
            Assert.Equal(Color.Blue, b[left + 2, top + 2]);
        }

        [Fact]
        public void PasteTransparentKeepsWhatLiesUnderTransparentCellsAndBothClip()
        {
            GfxEditor edit = new GfxEditor();
            BitmapChar a = new BitmapChar(8, 8);
            a[6, 6] = Color.Red;
            edit.BitmapChar = a;
            // Marked past the glyph's edge: only the 2x2 inside is copied.
            Mark(edit, 6, 6, 12, 12);

            BitmapChar b = new BitmapChar(8, 8);
            b.Clear(Color.Green);
            edit.BitmapChar = b;
            Choose(edit, "m_pasteTrans");
            // The copy holds red at (0, 0) and three transparent cells, since MarkedCells spans 6
            // to 13 and the intersection with the 8x8 glyph keeps 6 to 8; the transparent paste
            // skips zero-alpha cells, so the green at (1, 1) survives.
            Click(edit, MouseButtons.Left, 0, 0);
            Assert.Equal(Color.Red, b[0, 0]);
            Assert.Equal(Color.Green, b[1, 1]);

            // Each paste sets the mode back to none, so the item is chosen again.
            Choose(edit, "m_paste");
            // Anchored at (7, 7), only the copy's red cell lands inside; the other three fall past
            // the edge and are dropped.
            Click(edit, MouseButtons.Left, 7, 7);
            Assert.Equal(Color.Red, b[7, 7]);
            Assert.Equal(Color.Green, b[6, 6]);

            Choose(edit, "m_paste");
            // An opaque paste also writes the transparent cells, so (3, 3) loses its green.
            Click(edit, MouseButtons.Left, 2, 2);
            Assert.Equal(Color.Red, b[2, 2]);
            Assert.Equal(0, b[3, 3].A);
        }
    
        [Fact]
        public void SwatchesChooseThePaintColoursAndCancelKeepsThem()
        {
            GfxEditor edit = new GfxEditor();
            BitmapChar ch = new BitmapChar(8, 8);
            edit.BitmapChar = ch;
            using (Answers answers = new Answers())
            {
                // The foreground dialog is closed with OK after its m_common3 swatch is pressed,
                // which the test expects to give red; the background dialog is cancelled after its
                // colour is set to blue, so SelectColour returns the old background.
                answers.Then("OK", f => Ui.Press(Ui.Field<Label>(f, "m_common3")));
                Ui.Press(Ui.Field<Label>(edit, "m_foreSwatch"));
                answers.Then("Cancel", f => ((AlphaColourDialog)f).Color = Color.Blue);
                Ui.Press(Ui.Field<Label>(edit, "m_backSwatch"));
            }
            Click(edit, MouseButtons.Left, 1, 1);
            Assert.Equal(Color.Red.ToArgb(), ch[1, 1].ToArgb());
            // Cancel kept the background Transparent even though the dialog's colour had been
            // changed.
            Assert.Equal(Color.Transparent, edit.SelectedBackground);

            using (Answers answers = new Answers())
            {
                // This time OK carries the blue back, and the middle click paints it.
                answers.Then("OK", f => ((AlphaColourDialog)f).Color = Color.Blue);
                Ui.Press(Ui.Field<Label>(edit, "m_backSwatch"));
            }
            Click(edit, MouseButtons.Middle, 1, 1);
            Assert.Equal(Color.Blue.ToArgb(), ch[1, 1].ToArgb());
        }

        [Fact]
        public void ColourDialogTakesSlidersAndNamedColoursAndCanForceOpaque()
        {
            AlphaColourDialog dlg = new AlphaColourDialog("Colour");
            dlg.Color = Color.FromArgb(100, 1, 2, 3);
            // An alpha of 100 comes back unchanged.
            Assert.Equal(Color.FromArgb(100, 1, 2, 3), dlg.Color);

            TrackBar red = Ui.Field<TrackBar>(dlg, "m_redSlider");
            red.Value = 200;
            // Setting Value does not raise TrackBar's Scroll event, so OnScroll is invoked to make
            // the dialog read the slider; only red changes and alpha 100 stays.
            typeof(TrackBar).GetMethod("OnScroll", Ui.PRIVATE).Invoke(red, new object[] { System.EventArgs.Empty });
            Assert.Equal(Color.FromArgb(100, 200, 2, 3), dlg.Color);

            // Choosing a named colour replaces the colour; compared by ToArgb since the result
            // need not carry Red's known-colour name.
            Ui.Field<ComboBox>(dlg, "m_named").SelectedItem = "Red";
            Assert.Equal(Color.Red.ToArgb(), dlg.Color.ToArgb());

            dlg.Color = Color.FromArgb(100, 1, 2, 3);
            // With AllowAlpha off, a colour set with alpha 50 comes back opaque.
            dlg.AllowAlpha = false;
            dlg.Color = Color.FromArgb(50, 1, 2, 3);
            Assert.Equal(255, dlg.Color.A);
        }
    }
}
