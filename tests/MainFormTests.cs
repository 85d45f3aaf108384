/*
 * Builds a MainForm per test and works it as a user would: it reads private controls and fields by
 * name, presses buttons and menu items, and drives the form's GfxEditor with EditorTests' mouse
 * helpers. Dialogs the form opens are answered by m_answers, whose answers are queued before the
 * press that opens them, and each test ends by disposing both. The editor's glyph is a separate
 * object from the one stored in the font, so many tests check when an edit is carried into m_chars
 * and what revert brings back. Files go to unique temporary paths and are deleted afterwards.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BitmapFontEd.Tests
{
    /// <summary>
    /// Drives a real MainForm through its own controls and handlers, answering its dialogs.
    /// </summary>
    public class MainFormTests : IDisposable
    {
        /// <summary>
        /// The glyph that the transforms work on: a 4x3 glyph whose column 3 lies outside the
        /// top-left 3x3 square.
        /// </summary>
        private const string SHAPE = "#.../##../...#";

        /// <summary>
        /// xUnit makes a new instance of the class for each test, so every test gets a fresh form.
        /// </summary>
        private readonly MainForm m_form = new MainForm();
        private readonly Answers m_answers = new Answers();

        /// <summary>
        /// xUnit calls Dispose after each test.
        /// </summary>
        public void Dispose()
        {
            m_form.Dispose();
            m_answers.Dispose();
        }

        private T Get<T>(string field)
        {
            return Ui.Field<T>(m_form, field);
        }

        private void Press(string control)
        {
            Ui.Press(Get<object>(control));
        }

        /// <summary>
        /// Gives the form a file path, which Save writes and the file dialogs start from.
        /// </summary>
        private void SetPath(string path)
        {
            typeof(MainForm).GetField("m_path", Ui.PRIVATE).SetValue(m_form, path);
        }

        private GfxEditor Edit
        {
            get { return Get<GfxEditor>("m_edit"); }
        }

        private BitmapCharList Chars
        {
            get { return Get<BitmapCharList>("m_chars"); }
        }

        /// <summary>
        /// Stores a glyph in the font and shows the selected one in the editor, as Revert does.
        /// </summary>
        private void Store(int index, BitmapChar ch)
        {
            Chars[index] = ch;
            Press("m_revert");
        }

        private static string TempPath()
        {
            // A fresh Guid name keeps tests from meeting each other's files.
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bmf");
        }

        /// <summary>
        /// Answers the colour dialog with red, and the drop shadow dialog with a red shadow.
        /// </summary>
        private static void Red(Form f)
        {
            if (f is AlphaColourDialog)
            {
                ((AlphaColourDialog)f).Color = Color.Red;
            }
            if (f is DropShadowForm)
            {
                Ui.Field<Label>(f, "m_color").BackColor = Color.Red;
            }
        }

        [Fact]
        public void StartShowsSpaceInTheEditor()
        {
            // The editor sits in the edit group and holds its own glyph, not the font's Chars[0];
            // the first character shown is code 32, Space, 16 wide.
            Assert.Same(Get<GroupBox>("m_editGroup"), Edit.Parent);
            Assert.Equal(95, Chars.Cast<BitmapChar>().Count());
            Assert.NotSame(Chars[0], Edit.BitmapChar);
            Assert.Equal(16, Edit.CharWidth);
            Assert.Equal(32m, Get<NumericUpDown>("m_codeSelect").Value);
            Assert.Equal("Space", Get<ComboBox>("m_asciiSelect").Text);
        }

        [Fact]
        public void SelectingACharacterKeepsTheEditAndTheSelectorsAgree()
        {
            BitmapChar a = Chars[33];
            EditorTests.Click(Edit, MouseButtons.Left, 1, 1);
            // Moving to code 65 stores the editor's edit of glyph 0 back into the font and moves
            // the slider to 65 - 32 = 33 and the ASCII list to A.
            Get<NumericUpDown>("m_codeSelect").Value = 65;
            Assert.Equal(Color.White.ToArgb(), Chars[0][1, 1].ToArgb());
            Assert.Equal(33, Get<TrackBar>("m_charSelect").Value);
            Assert.Equal("A", Get<ComboBox>("m_asciiSelect").Text);

            // Combo index 34 is code 66; leaving glyph 33 unedited keeps the same object in the
            // font.
            Get<ComboBox>("m_asciiSelect").SelectedIndex = 34;
            Assert.Same(a, Chars[33]);
            Assert.Equal(66m, Get<NumericUpDown>("m_codeSelect").Value);

            TrackBar slider = Get<TrackBar>("m_charSelect");
            slider.Value = 2;
            // Setting Value does not raise TrackBar's Scroll event, so OnScroll is invoked; slider
            // value 2 is code 34, the double quote.
            typeof(TrackBar).GetMethod("OnScroll", Ui.PRIVATE).Invoke(slider, new object[] { EventArgs.Empty });
            Assert.Equal(34m, Get<NumericUpDown>("m_codeSelect").Value);
            Assert.Equal("\"", Get<ComboBox>("m_asciiSelect").Text);
            Assert.NotSame(Chars[2], Edit.BitmapChar);
        }

        [Fact]
        public void RevertDropsTheEdit()
        {
            EditorTests.Click(Edit, MouseButtons.Left, 1, 1);
            // Revert reloads the stored glyph, so the painted cell is blank again and glyph 0
            // reads unchanged.
            Press("m_revert");
            Assert.Equal(0, Edit.BitmapChar[1, 1].A);
            Assert.False(Chars[0].Changed);
        }

        [Fact]
        public void RevertAfterSaveGoesBackToTheSavedGlyph()
        {
            string path = TempPath();
            try
            {
                SetPath(path);
                EditorTests.Click(Edit, MouseButtons.Left, 1, 1);
                // Save writes to m_path without a dialog and clears the changed flags of both font
                // and editor glyph.
                Press("m_save");
                Assert.False(Chars.Changed || Edit.BitmapChar.Changed);

                EditorTests.Click(Edit, MouseButtons.Left, 2, 2);
                // Revert now goes back to the saved state: (1, 1) is kept and (2, 2) dropped.
                Press("m_revert");
                Assert.Equal(Color.White.ToArgb(), Edit.BitmapChar[1, 1].ToArgb());
                Assert.Equal(0, Edit.BitmapChar[2, 2].A);

                EditorTests.Click(Edit, MouseButtons.Left, 3, 3);
                // FileShare.None holds the file locked so the save fails; the error box is
                // answered with OK, and the font is still marked changed afterwards.
                using (File.Open(path, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    m_answers.Then("OK");
                    Press("m_save");
                }
                Assert.Equal("Bitmap Font Editor - ERROR", m_answers.Titles[0]);
                Assert.True(Chars.Changed);
            }
            finally
            {
                // Deleted in finally so a failed assert leaves no file behind.
                File.Delete(path);
            }
        }

        [Fact]
        public void NewAsksWhenChangedThenBlanksTheFont()
        {
            BitmapCharList font = Chars;
            Store(5, new BitmapChar(3, 3));
            // The first New is answered No, which keeps the font object; the second is answered
            // Yes and replaces it with a blank font whose glyphs are 16 wide and whose Save item
            // is off.
            m_answers.Then("No").Then("Yes");
            Press("m_new");
            Assert.Same(font, Chars);
            Press("m_new");
            Assert.NotSame(font, Chars);
            Assert.Equal(16, Chars[5].Width);
            Assert.False(Chars.Changed || Edit.BitmapChar.Changed);
            Assert.False(Get<MenuItem>("m_save").Enabled);
        }

        [Fact]
        public void OpenReadsABmfFile()
        {
            BitmapCharList font = new BitmapCharList();
            // The file holds SHAPE at glyph 33 and default glyphs elsewhere.
            font[33] = Ui.Glyph(SHAPE);
            string path = TempPath();
            using (FileStream file = File.Create(path))
            {
                font.Output(file);
            }
            SetPath(path);
            // The open dialog is answered with Open and reads the file at m_path.
            m_answers.Then("Open");
            Press("m_open");
            File.Delete(path);
            Assert.Equal(SHAPE, Ui.Art(Chars[33]));
            Assert.True(Get<MenuItem>("m_save").Enabled);

            EditorTests.Click(Edit, MouseButtons.Left, 1, 1);
            // Revert goes back to the opened file's blank glyph 0.
            Press("m_revert");
            Assert.Equal(0, Edit.BitmapChar[1, 1].A);
        }

        [Theory]
        [InlineData("BMF2", 0)]
        [InlineData("BMF1", 100)]
        public void OpenRefusesANonBmfOrShortFileAndKeepsTheFont(string magic, int cut)
        {
            MemoryStream data = new MemoryStream();
            new BitmapCharList().Output(data);
            byte[] bytes = data.ToArray();
            // Theory rows: BMF2 replaces the magic in a full-length file; BMF1 keeps the magic but
            // drops the last 100 bytes.
            System.Text.Encoding.ASCII.GetBytes(magic).CopyTo(bytes, 0);
            string path = TempPath();
            File.WriteAllBytes(path, bytes.Take(bytes.Length - cut).ToArray());
            BitmapCharList font = Chars;
            SetPath(path);
            // Open answers the file dialog and OK the error box, so the error is the second title
            // recorded.
            m_answers.Then("Open").Then("OK");
            Press("m_open");
            File.Delete(path);
            // The old font object stays and Save stays off.
            Assert.Same(font, Chars);
            Assert.Equal("Bitmap Font Editor - ERROR", m_answers.Titles[1]);
            Assert.False(Get<MenuItem>("m_save").Enabled);
        }

        [Fact]
        public void SaveAsWritesABmfFileThatReadsBackEqual()
        {
            // SHAPE is 4 wide among 16-wide glyphs, so the written fixed-width flag, byte 4, is 0.
            Store(0, Ui.Glyph(SHAPE));
            string path = TempPath();
            SetPath(path);
            m_answers.Then("Save");
            Press("m_saveAs");
            byte[] bytes = File.ReadAllBytes(path);
            BitmapCharList read;
            using (FileStream file = File.OpenRead(path))
            {
                read = BitmapCharList.Input(file);
            }
            File.Delete(path);
            Assert.Equal("BMF1", System.Text.Encoding.ASCII.GetString(bytes, 0, 4));
            Assert.Equal(0, bytes[4]);
            Assert.Equal(SHAPE, Ui.Art(read[0]));
            // A default glyph reads back 16 high.
            Assert.Equal(16, read[94].Height);
            // After Save As, Save is on and the font reads unchanged.
            Assert.True(Get<MenuItem>("m_save").Enabled);
            Assert.False(Chars.Changed);
        }

        [Fact]
        public void QuitAsksOnlyWhenThereAreChanges()
        {
            m_form.Show();
            // The paint leaves a change, so Quit asks: No keeps the form, Yes closes and disposes
            // it.
            EditorTests.Click(Edit, MouseButtons.Left, 1, 1);
            m_answers.Then("No").Then("Yes");
            Press("m_quit");
            Assert.False(m_form.IsDisposed);
            Press("m_quit");
            Assert.True(m_form.IsDisposed);

            // An unchanged form closes at once; the count of two titles covers only the two
            // questions above.
            using (MainForm unchanged = new MainForm())
            {
                unchanged.Show();
                Ui.Press(Ui.Field<MenuItem>(unchanged, "m_quit"));
                Assert.True(unchanged.IsDisposed);
            }
            Assert.Equal(2, m_answers.Titles.Count);
        }

        [Fact]
        public void AboutShowsTheAboutBox()
        {
            m_answers.Then("OK");
            Press("m_about");
            Assert.Equal("About Bitmap Font Editor", m_answers.Titles[0]);
        }

        [Fact]
        public void ResizeAllTakesTheSizeOfTheGlyphInTheEditor()
        {
            Store(0, new BitmapChar(8, 5));
            // The editor shows the stored 8x5 glyph, and Yes resizes every glyph to that size.
            m_answers.Then("Yes");
            Press("m_resize");
            Assert.All(Chars.Cast<BitmapChar>(), ch => Assert.Equal("8x5", ch.Width + "x" + ch.Height));
        }

        [Theory]
        [InlineData("No", "3,4 5,2 0,2 2,0", true)]
        [InlineData("Yes", "3,4 5,2 1,3 3,1", false)]
        public void AlignTopLeftScrollsAllBySmallestOffsets(string gap, string cells, bool unstoredEdit)
        {
            // cells holds glyph 33's painted cell, glyph 40's painted cell, and the first used
            // column and row expected for each afterwards. Without the gap the smallest column is
            // min(3, 5) = 3 and row min(4, 2) = 2, so (3, 4) goes to (0, 2) and (5, 2) to (2, 0);
            // with the gap one blank column and row remain, giving (1, 3) and (3, 1).
            int[] c = cells.Split(' ', ',').Select(int.Parse).ToArray();
            Store(33, new BitmapChar());
            Chars[33][c[0], c[1]] = Color.White;
            // In the No row, glyph 40's cell is painted in the editor at code 72 and never stored,
            // yet Chars[40] is expected aligned, so the align takes the editor's edit into the
            // font.
            if (unstoredEdit)
            {
                Get<NumericUpDown>("m_codeSelect").Value = 72;
                EditorTests.Click(Edit, MouseButtons.Left, c[2], c[3]);
            }
            else
            {
                Store(40, new BitmapChar());
                Chars[40][c[2], c[3]] = Color.White;
            }
            // Cleared so the final check shows that aligning marks the font changed.
            Chars.Changed = false;
            m_answers.Then(gap).Then("Yes");
            Press("m_topleft");
            Assert.Equal(c[4] + "," + c[5], Chars[33].FirstUsedColumn + "," + Chars[33].FirstUsedRow);
            Assert.Equal(c[6] + "," + c[7], Chars[40].FirstUsedColumn + "," + Chars[40].FirstUsedRow);
            Assert.True(Chars.Changed);
        }

        [Fact]
        public void AlignTopLeftLeavesAnAlignedFontAlone()
        {
            Store(33, new BitmapChar());
            Chars[33][0, 3] = Color.White;
            Chars[40][4, 0] = Color.White;
            // Glyph 33's column 0 and glyph 40's row 0 already sit at the top-left, and the
            // editor's paint at (5, 5) keeps it so.
            EditorTests.Click(Edit, MouseButtons.Left, 5, 5);
            m_answers.Then("No").Then("OK");
            // Nothing moves, and a message titled Bitmap Font Editor is the second dialog.
            Press("m_topleft");
            Assert.Equal("Bitmap Font Editor", m_answers.Titles[1]);
            Assert.Equal(3, Chars[33].FirstUsedRow);
            Assert.Equal(4, Chars[40].FirstUsedColumn);
            EditorTests.Click(Edit, MouseButtons.Left, 6, 6);
            // Revert drops the later (6, 6) paint but keeps (5, 5), so the align stored the
            // editor's edit even though nothing moved.
            Press("m_revert");
            Assert.Equal(0, Edit.BitmapChar[6, 6].A);
            Assert.Equal(255, Edit.BitmapChar[5, 5].A);
        }

        [Theory]
        [InlineData("Yes", 10, 10, 10)]
        [InlineData("No", 5, 10, 1)]
        [InlineData("Cancel", 16, 16, 16)]
        public void AutoHeightSetsTheUsedHeight(string answer, int first, int second, int empty)
        {
            // Glyph 33 uses rows up to 4 and glyph 34 up to 9. Yes gives every glyph the tallest
            // height, 9 + 1 = 10, the empty glyph included; No fits each glyph alone, 5 and 10,
            // with 1 for an empty one; Cancel leaves the 16.
            Store(33, new BitmapChar());
            Chars[33][2, 4] = Color.White;
            Chars[34][2, 9] = Color.White;
            m_answers.Then(answer);
            Press("m_autoheight");
            Assert.Equal(first, Chars[33].Height);
            Assert.Equal(second, Chars[34].Height);
            Assert.Equal(empty, Chars[1].Height);
        }

        [Theory]
        [InlineData("No", 6)]
        [InlineData("Yes", 7)]
        public void AutoWidthFitsTheLastUsedColumn(string gap, int width)
        {
            // Glyph 2 uses column 31, so its width stays 32 even when the blank column is asked
            // for.
            BitmapChar wide = new BitmapChar(32, 2);
            wide[31, 0] = Color.White;
            Chars[2] = wide;
            BitmapChar ch = new BitmapChar();
            ch[5, 3] = Color.White;
            Store(0, ch);
            // With apply to all on, every glyph is fitted: glyph 0 to column 5 + 1 = 6, or 7 with
            // a blank column, and an empty glyph to 1.
            Get<CheckBox>("m_applyAll").Checked = true;
            m_answers.Then(gap);
            Press("m_autowidth");
            Assert.Equal(width, Chars[0].Width);
            // The editor shows the fitted glyph as well.
            Assert.Equal(width, Edit.CharWidth);
            Assert.Equal(1, Chars[1].Width);
            Assert.Equal(32, Chars[2].Width);
        }

        [Fact]
        public void SetSizeResizesEveryGlyph()
        {
            // The size dialog's sliders are set to 20 and 10 before OK.
            m_answers.Then("OK", f =>
            {
                Ui.Field<TrackBar>(f, "m_width").Value = 20;
                Ui.Field<TrackBar>(f, "m_height").Value = 10;
            });
            Press("m_setsize");
            Assert.All(Chars.Cast<BitmapChar>(), ch => Assert.Equal("20x10", ch.Width + "x" + ch.Height));
            Assert.Equal(20, Edit.CharWidth);
        }

        [Fact]
        public void UnusedTo1x1ShrinksOnlyEmptyGlyphs()
        {
            Chars[33][2, 2] = Color.White;
            // Only glyphs with no used cell shrink to 1x1; glyph 33 keeps its 16, and the empty
            // glyph 0 in the editor becomes 1 high.
            Press("m_minunused");
            Assert.Equal(16, Chars[33].Width);
            Assert.Equal("1x1", Chars[34].Width + "x" + Chars[34].Height);
            Assert.Equal(1, Edit.CharHeight);
        }

        [Theory]
        [InlineData("m_clear", "..../..../....")]
        [InlineData("m_mirrorHorizontal", "...#/..##/#...")]
        [InlineData("m_mirrorVertical", "...#/##../#...")]
        [InlineData("m_scrollLeft", "...#/#..#/..#.")]
        [InlineData("m_scrollRight", ".#../.##./#...")]
        [InlineData("m_scrollUp", "##../...#/#...")]
        [InlineData("m_scrollDown", "...#/#.../##..")]
        [InlineData("m_rotLeft", "..../.#../##..")]
        [InlineData("m_rotRight", ".##./.#../....")]
        [InlineData("m_dropShadow", "#.../##../.ss#")]
        [InlineData("m_edge", "#ss./##ss/sss#")]
        [InlineData("m_autowidth", "#..../##.../...#.")]
        public void TransformActsOnTheSelectedGlyph(string button, string result)
        {
            // Glyph 1 also holds SHAPE, so the last check shows that without apply to all only the
            // selected glyph 0 changes.
            Store(1, Ui.Glyph(SHAPE));
            Store(0, Ui.Glyph(SHAPE));
            // Red answers every dialog the transform opens.
            m_answers.Default = Red;
            Press(button);
            // The result must show both in the font and in the editor.
            Assert.Equal(result, Ui.Art(Chars[0]));
            Assert.Equal(result, Ui.Art(Edit.BitmapChar));
            Assert.Equal(SHAPE, Ui.Art(Chars[1]));
        }

        [Theory]
        [InlineData("m_clear", "..../..../....")]
        [InlineData("m_mirrorHorizontal", "...#/..##/#...")]
        [InlineData("m_mirrorVertical", "...#/##../#...")]
        [InlineData("m_scrollLeft", "...#/#..#/..#.")]
        [InlineData("m_rotLeft", "..../.#../##..")]
        [InlineData("m_rotRight", ".##./.#../....")]
        [InlineData("m_dropShadow", "#.../##../.ss#")]
        [InlineData("m_edge", "#ss./##ss/sss#")]
        [InlineData("m_autowidth", "#..../##.../...#.")]
        public void ApplyToAllActsOnEveryGlyph(string button, string result)
        {
            // Every glyph gets SHAPE, and revert loads glyph 0's into the editor before apply to
            // all is checked.
            for (int i = 0; i < 95; i++)
            {
                Chars[i] = Ui.Glyph(SHAPE);
            }
            Press("m_revert");
            Get<CheckBox>("m_applyAll").Checked = true;
            m_answers.Default = Red;
            Press(button);
            Assert.All(Chars.Cast<BitmapChar>(), ch => Assert.Equal(result, Ui.Art(ch)));
        }

        [Fact]
        public void DropShadowIsOffsetByDirectionTimesDepth()
        {
            Store(0, Ui.Glyph(SHAPE));
            m_answers.Then("OK", f =>
            {
                Red(f);
                Ui.Field<RadioButton>(f, "m_right").Checked = true;
                Ui.Field<NumericUpDown>(f, "m_depth").Value = 2;
            });
            Press("m_dropShadow");
            // Each shadow cell in the expected art lies two columns right of a glyph cell.
            Assert.Equal("#.s./##ss/...#", Ui.Art(Chars[0]));
        }

        [Fact]
        public void GrabFontDrawsCodes33To126AtOneHeight()
        {
            EditorTests.Click(Edit, MouseButtons.Left, 1, 1);
            // Two dialogs are answered OK, the second after Red has set its colour.
            m_answers.Then("OK").Then("OK", Red);
            Press("m_grabFont");
            BitmapChar a = Chars[33];
            // Glyph 33 ends one column before its width, leaving one blank column at the right.
            Assert.Equal(a.Width - 2, a.LastUsedColumn);
            // The most opaque cell is taken and only its RGB compared, so the alpha the drawing
            // leaves does not matter.
            Color strongest = Enumerable.Range(0, a.Width * a.Height).Select(i => a[i % a.Width, i / a.Width]).OrderBy(c => -c.A).First();
            Assert.Equal(Color.Red.ToArgb() & 0xffffff, strongest.ToArgb() & 0xffffff);
            // Glyph 0, code 32, is not grabbed: the earlier paint at (1, 1) is still its first
            // used cell.
            Assert.Equal("1,1", Chars[0].FirstUsedColumn + "," + Chars[0].FirstUsedRow);
            Assert.All(Chars.Cast<BitmapChar>(), ch => Assert.Equal(a.Height, ch.Height));
            // Every glyph shares glyph 33's height, and some glyph reaches one row above the
            // bottom.
            Assert.Contains(Chars.Cast<BitmapChar>(), ch => ch.LastUsedRow == a.Height - 2);
        }

        [Fact]
        public void GrabCharTakesTheDrawnExtentsPlusOneBlankColumnAndRow()
        {
            Bitmap bmp = new Bitmap(32, 32, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            BitmapChar ch = new BitmapChar();
            // Invoke copies a by-reference argument's new value back into args, so args[2] shows
            // what GrabChar wrote.
            object[] args = { bmp, ch, 3 };
            typeof(MainForm).GetMethod("GrabChar", Ui.PRIVATE).Invoke(m_form, args);
            // A blank bitmap gives a 16x16 glyph filled with the editor's BackColor and leaves the
            // int at 3.
            Assert.Equal("16x16 3", ch.Width + "x" + ch.Height + " " + args[2]);
            Assert.Equal(Edit.BackColor, ch[0, 0]);

            bmp.SetPixel(5, 7, Color.Red);
            typeof(MainForm).GetMethod("GrabChar", Ui.PRIVATE).Invoke(m_form, args);
            // Red at (5, 7) gives 5 + 2 = 7 columns and 7 + 2 = 9 rows, one blank column and row
            // past the pixel; the int rises from 3 to 9 and the empty cells are transparent.
            Assert.Equal("7x9 9", ch.Width + "x" + ch.Height + " " + args[2]);
            Assert.Equal(Color.Red.ToArgb(), ch[5, 7].ToArgb());
            Assert.Equal(0, ch[0, 0].A);

            bmp.SetPixel(31, 2, Color.Red);
            args[2] = 12;
            typeof(MainForm).GetMethod("GrabChar", Ui.PRIVATE).Invoke(m_form, args);
            // Red at column 31 would give 33 columns but the width stays 32; the height is still
            // 9, and the int, set to 12, stays 12.
            Assert.Equal("32x9 12", ch.Width + "x" + ch.Height + " " + args[2]);
        }
    }
}
