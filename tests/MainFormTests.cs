using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace BitmapFontEd.Tests
{
    /// <summary>
    /// Drives a real MainForm through its own handlers, as its buttons and menu items do.
    /// </summary>
    public class MainFormTests
    {
        private const BindingFlags PRIVATE = BindingFlags.NonPublic | BindingFlags.Instance;

        private readonly MainForm m_form = new MainForm();

        private T Get<T>(string field)
        {
            return (T)typeof(MainForm).GetField(field, PRIVATE).GetValue(m_form);
        }

        private void Set(string field, object value)
        {
            typeof(MainForm).GetField(field, PRIVATE).SetValue(m_form, value);
        }

        private void Call(string handler)
        {
            typeof(MainForm).GetMethod(handler, PRIVATE).Invoke(m_form, new object[] { null, EventArgs.Empty });
        }

        private GfxEditor Edit
        {
            get { return Get<GfxEditor>("m_edit"); }
        }

        private BitmapCharList Chars
        {
            get { return Get<BitmapCharList>("m_chars"); }
        }

        [Fact]
        public void RevertAfterSaveGoesBackToTheSavedGlyph()
        {
            string path = Path.GetTempFileName();
            try
            {
                Set("m_path", path);
                EditorTests.Click(Edit, MouseButtons.Left, 1, 1);
                Call("OnSave");
                Assert.False(Chars.Changed || Edit.BitmapChar.Changed);

                EditorTests.Click(Edit, MouseButtons.Left, 2, 2);
                Call("OnRevert");
                Assert.Equal(Color.White.ToArgb(), Edit.BitmapChar[1, 1].ToArgb());
                Assert.Equal(0, Edit.BitmapChar[2, 2].A);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
