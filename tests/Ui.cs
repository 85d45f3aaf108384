using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace BitmapFontEd.Tests
{
    /// <summary>
    /// Reaches the program's private controls and handlers as its window system would, and draws
    /// glyphs as text: '.' transparent, '#' white, 's' red, rows split by '/'.
    /// </summary>
    internal static class Ui
    {
        public const BindingFlags PRIVATE = BindingFlags.NonPublic | BindingFlags.Instance;

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, PRIVATE).GetValue(owner);
        }

        /// <summary>
        /// Clicks a button, label or menu item.
        /// </summary>
        public static void Press(object control)
        {
            if (control is MenuItem)
            {
                ((MenuItem)control).PerformClick();
            }
            else
            {
                typeof(Control).GetMethod("OnClick", PRIVATE).Invoke(control, new object[] { EventArgs.Empty });
            }
        }

        public static BitmapChar Glyph(string art)
        {
            string[] rows = art.Split('/');
            BitmapChar ch = new BitmapChar(rows[0].Length, rows.Length);
            for (int y = 0; y < rows.Length; y++)
            {
                for (int x = 0; x < rows[y].Length; x++)
                {
                    ch[x, y] = rows[y][x] == '#' ? Color.White : rows[y][x] == 's' ? Color.Red : Color.Transparent;
                }
            }
            return ch;
        }

        public static string Art(BitmapChar ch)
        {
            string art = "";
            for (int y = 0; y < ch.Height; y++)
            {
                art += y > 0 ? "/" : "";
                for (int x = 0; x < ch.Width; x++)
                {
                    int argb = ch[x, y].ToArgb();
                    art += ch[x, y].A == 0 ? '.' : argb == Color.White.ToArgb() ? '#' : argb == Color.Red.ToArgb() ? 's' : '?';
                }
            }
            return art;
        }
    }

    /// <summary>
    /// Answers the modal windows that open while a handler runs, in order, as a user would: each
    /// answer may first set the window's controls, then clicks the button with the given text. A
    /// window that no answer was given for is cancelled and counted as unexpected, unless Default
    /// names a button for every window.
    /// </summary>
    internal sealed class Answers : IDisposable
    {
        private readonly Queue<KeyValuePair<string, Action<Form>>> m_answers = new Queue<KeyValuePair<string, Action<Form>>>();
        private readonly Timer m_timer = new Timer();
        private Form m_seen;

        /// <summary>
        /// The titles of the windows answered, in order.
        /// </summary>
        public readonly List<string> Titles = new List<string>();
        public readonly List<string> Unexpected = new List<string>();
        public Action<Form> Default;

        public Answers()
        {
            m_timer.Interval = 100;
            m_timer.Tick += OnTick;
            m_timer.Start();
        }

        public Answers Then(string button, Action<Form> prepare = null)
        {
            m_answers.Enqueue(new KeyValuePair<string, Action<Form>>(button, prepare));
            return this;
        }

        /// <summary>
        /// Answers a window once it has been seen on two ticks, so that it has finished opening.
        /// </summary>
        private void OnTick(object sender, EventArgs e)
        {
            Form modal = null;
            foreach (Form f in Application.OpenForms)
            {
                if (f.Modal && f.Visible)
                {
                    modal = f;
                }
            }
            if (modal == null || modal != m_seen)
            {
                m_seen = modal;
                return;
            }
            m_seen = null;
            Titles.Add(modal.Text);
            if (m_answers.Count > 0)
            {
                KeyValuePair<string, Action<Form>> answer = m_answers.Dequeue();
                if (answer.Value != null)
                {
                    answer.Value(modal);
                }
                Find(modal, answer.Key).PerformClick();
            }
            else if (Default != null)
            {
                Default(modal);
                (Find(modal, "Yes") ?? Find(modal, "OK")).PerformClick();
            }
            else
            {
                Unexpected.Add(modal.Text);
                modal.DialogResult = DialogResult.Cancel;
            }
        }

        private static Button Find(Control parent, string text)
        {
            foreach (Control c in parent.Controls)
            {
                Button b = (c is Button && c.Text == text) ? (Button)c : Find(c, text);
                if (b != null)
                {
                    return b;
                }
            }
            return null;
        }

        /// <summary>
        /// Stops answering, and fails the test if an answer was left over or a window unexpected.
        /// </summary>
        public void Dispose()
        {
            m_timer.Dispose();
            if (m_answers.Count > 0 || Unexpected.Count > 0)
            {
                throw new InvalidOperationException(m_answers.Count + " answers left; unexpected: " + string.Join(", ", Unexpected));
            }
        }
    }
}
