using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace BitmapFontEd
{
    /// <summary>
    /// The zoomed pixel editor. Shows one glyph as a grid of square cells and paints into that
    /// same BitmapChar through its indexer, so the glyph's Changed flag tells MainForm of an
    /// edit. The left button paints the foreground colour, the middle button the background
    /// colour. Two swatches beside the grid show those colours and open AlphaColourDialog. The
    /// right button opens the CopyMenu, whose Mark and Copy and Paste modes the left button then
    /// carries out.
    /// </summary>
    public class GfxEditor : System.Windows.Forms.UserControl
    {
        private BitmapChar m_char;
        private Color m_foreground = Color.White;
        private Color m_background = Color.Transparent;
        /// <summary>
        /// The button that is painting while it is held, or None.
        /// </summary>
        private MouseButtons m_painting = MouseButtons.None;
        private CopyMenu m_copyMenu = new CopyMenu();
        /// <summary>
        /// The cells last copied, or null. It outlives a change of glyph.
        /// </summary>
        private BitmapChar m_copy;
        private bool m_marking;
        private Point m_markStart;
        private Point m_markEnd;
        private System.Windows.Forms.Label m_foreSwatch;
        private System.Windows.Forms.Label m_backSwatch;
        private System.Windows.Forms.Label m_foreLabel;
        private System.Windows.Forms.Label m_backLabel;

        public GfxEditor()
        {
            InitializeComponent();
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer |
                     ControlStyles.UserPaint, true);
        }

        private void InitializeComponent()
        {
            this.m_foreSwatch = new System.Windows.Forms.Label();
            this.m_backSwatch = new System.Windows.Forms.Label();
            this.m_foreLabel = new System.Windows.Forms.Label();
            this.m_backLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_foreLabel
            // 
            this.m_foreLabel.Location = new System.Drawing.Point(304, 0);
            this.m_foreLabel.Name = "m_foreLabel";
            this.m_foreLabel.Size = new System.Drawing.Size(96, 16);
            this.m_foreLabel.TabIndex = 0;
            this.m_foreLabel.Text = "Foreground";
            // 
            // m_foreSwatch
            // 
            this.m_foreSwatch.BackColor = System.Drawing.Color.White;
            this.m_foreSwatch.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_foreSwatch.Location = new System.Drawing.Point(304, 16);
            this.m_foreSwatch.Name = "m_foreSwatch";
            this.m_foreSwatch.Size = new System.Drawing.Size(40, 40);
            this.m_foreSwatch.TabIndex = 1;
            this.m_foreSwatch.Click += new System.EventHandler(this.OnSelectForeground);
            // 
            // m_backLabel
            // 
            this.m_backLabel.Location = new System.Drawing.Point(304, 64);
            this.m_backLabel.Name = "m_backLabel";
            this.m_backLabel.Size = new System.Drawing.Size(96, 16);
            this.m_backLabel.TabIndex = 2;
            this.m_backLabel.Text = "Background";
            // 
            // m_backSwatch
            // 
            this.m_backSwatch.BackColor = System.Drawing.Color.Transparent;
            this.m_backSwatch.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_backSwatch.Location = new System.Drawing.Point(304, 80);
            this.m_backSwatch.Name = "m_backSwatch";
            this.m_backSwatch.Size = new System.Drawing.Size(40, 40);
            this.m_backSwatch.TabIndex = 3;
            this.m_backSwatch.Click += new System.EventHandler(this.OnSelectBackground);
            // 
            // GfxEditor
            // 
            this.Controls.Add(this.m_foreLabel);
            this.Controls.Add(this.m_foreSwatch);
            this.Controls.Add(this.m_backLabel);
            this.Controls.Add(this.m_backSwatch);
            this.Name = "GfxEditor";
            this.Size = new System.Drawing.Size(400, 304);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Gets/sets the glyph being edited. The editor paints into this very object.
        /// </summary>
        public BitmapChar BitmapChar
        {
            get { return m_char; }
            set
            {
                m_char = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets the width of the glyph being edited
        /// </summary>
        public int CharWidth
        {
            get { return m_char.Width; }
        }

        /// <summary>
        /// Gets the height of the glyph being edited
        /// </summary>
        public int CharHeight
        {
            get { return m_char.Height; }
        }

        /// <summary>
        /// Gets the background colour, painted by the middle button
        /// </summary>
        public Color SelectedBackground
        {
            get { return m_background; }
        }

        /// <summary>
        /// Size of one cell in screen pixels, so that a 32x32 glyph, the largest, fills the
        /// editor's height.
        /// </summary>
        private int Cell
        {
            get { return Math.Max(1, (ClientSize.Height - 1) / 32); }
        }

        /// <summary>
        /// Gives the cell under a point of the control, or false when it lies outside the glyph.
        /// </summary>
        private bool CellAt(int px, int py, out int x, out int y)
        {
            x = (int)Math.Floor((double)px / Cell);
            y = (int)Math.Floor((double)py / Cell);
            return m_char != null && Inside(x, y);
        }

        /// <summary>
        /// Tells whether the cell (x, y) lies in the glyph.
        /// </summary>
        private bool Inside(int x, int y)
        {
            return x >= 0 && y >= 0 && x < m_char.Width && y < m_char.Height;
        }

        /// <summary>
        /// Paints the cell under a point with the colour of the painting button.
        /// </summary>
        private void PaintAt(int px, int py)
        {
            int x, y;
            if (CellAt(px, py, out x, out y))
            {
                m_char[x, y] = (m_painting == MouseButtons.Left) ? m_foreground : m_background;
                Invalidate();
            }
        }

        /// <summary>
        /// Gives the marked rectangle of cells, corners included, in either drag direction.
        /// </summary>
        private Rectangle MarkedCells
        {
            get
            {
                return Rectangle.FromLTRB(Math.Min(m_markStart.X, m_markEnd.X),
                    Math.Min(m_markStart.Y, m_markEnd.Y),
                    Math.Max(m_markStart.X, m_markEnd.X) + 1,
                    Math.Max(m_markStart.Y, m_markEnd.Y) + 1);
            }
        }

        /// <summary>
        /// Copies the marked cells, clipped to the glyph, into the copy buffer.
        /// </summary>
        private void CopyMarked()
        {
            Rectangle r = Rectangle.Intersect(MarkedCells, new Rectangle(0, 0, m_char.Width, m_char.Height));
            if (r.Width > 0 && r.Height > 0)
            {
                m_copy = new BitmapChar(r.Width, r.Height);
                for (int x = 0; x < r.Width; x++)
                {
                    for (int y = 0; y < r.Height; y++)
                    {
                        m_copy[x, y] = m_char[r.X + x, r.Y + y];
                    }
                }
            }
        }

        /// <summary>
        /// Pastes the copy buffer with the cell (x, y) as the anchor that the menu's gravity
        /// names. A transparent paste skips the buffer's cells with zero alpha. Cells that fall
        /// outside the glyph are dropped.
        /// </summary>
        private void Paste(int x, int y, bool transparent)
        {
            int w = m_copy.Width;
            int h = m_copy.Height;
            switch (m_copyMenu.Gravity)
            {
                case CopyMenu.EGravity.eTopRight:
                    x -= w - 1;
                    break;
                case CopyMenu.EGravity.eBottomLeft:
                    y -= h - 1;
                    break;
                case CopyMenu.EGravity.eBottomRight:
                    x -= w - 1;
                    y -= h - 1;
                    break;
                case CopyMenu.EGravity.eCentre:
                    x -= w / 2;
                    y -= h / 2;
                    break;
            }
            for (int bx = 0; bx < w; bx++)
            {
                for (int by = 0; by < h; by++)
                {
                    int tx = x + bx;
                    int ty = y + by;
                    if (Inside(tx, ty) && (!transparent || m_copy[bx, by].A != 0))
                    {
                        m_char[tx, ty] = m_copy[bx, by];
                    }
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            int x, y;
            CellAt(e.X, e.Y, out x, out y);
            CopyMenu.EMode mode = m_copyMenu.Mode;
            if (e.Button == MouseButtons.Right)
            {
                m_copyMenu.AllowPaste = m_copy != null;
                m_copyMenu.Show(this, e.X, e.Y);
            }
            else if (e.Button == MouseButtons.Left && mode == CopyMenu.EMode.eMark)
            {
                m_marking = true;
                m_markStart = m_markEnd = new Point(x, y);
                Invalidate();
            }
            else if (e.Button == MouseButtons.Left && mode != CopyMenu.EMode.eNothing)
            {
                if (m_char != null && m_copy != null)
                {
                    Paste(x, y, mode == CopyMenu.EMode.ePasteTransparent);
                    Invalidate();
                }
                m_copyMenu.Mode = CopyMenu.EMode.eNothing;
            }
            else if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Middle)
            {
                m_painting = e.Button;
                PaintAt(e.X, e.Y);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (m_marking)
            {
                int x, y;
                CellAt(e.X, e.Y, out x, out y);
                m_markEnd = new Point(x, y);
                Invalidate();
            }
            else if (m_painting != MouseButtons.None)
            {
                PaintAt(e.X, e.Y);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (m_marking && e.Button == MouseButtons.Left)
            {
                m_marking = false;
                if (m_char != null)
                {
                    CopyMarked();
                }
                m_copyMenu.Mode = CopyMenu.EMode.eNothing;
                Invalidate();
            }
            m_painting = MouseButtons.None;
        }

        /// <summary>
        /// Draws the glyph's cells over a checkerboard, so transparent cells stay told apart from
        /// painted ones, then the grid and a frame round the glyph's extent.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (m_char == null)
            {
                return;
            }
            Graphics g = e.Graphics;
            int cell = Cell;
            int w = m_char.Width * cell;
            int h = m_char.Height * cell;
            using (HatchBrush check = new HatchBrush(HatchStyle.SmallCheckerBoard, Color.DarkGray, Color.LightGray))
            {
                g.FillRectangle(check, 0, 0, w, h);
            }
            for (int x = 0; x < m_char.Width; x++)
            {
                for (int y = 0; y < m_char.Height; y++)
                {
                    using (SolidBrush brush = new SolidBrush(m_char[x, y]))
                    {
                        g.FillRectangle(brush, x * cell, y * cell, cell, cell);
                    }
                }
            }
            for (int x = 1; x < m_char.Width; x++)
            {
                g.DrawLine(Pens.Gray, x * cell, 0, x * cell, h);
            }
            for (int y = 1; y < m_char.Height; y++)
            {
                g.DrawLine(Pens.Gray, 0, y * cell, w, y * cell);
            }
            g.DrawRectangle(Pens.Black, 0, 0, w, h);
            if (m_marking)
            {
                Rectangle r = MarkedCells;
                using (Pen pen = new Pen(Color.Red, 2))
                {
                    g.DrawRectangle(pen, r.X * cell, r.Y * cell, r.Width * cell, r.Height * cell);
                }
            }
        }

        /// <summary>
        /// Asks for a colour, starting from the current one, which Cancel keeps.
        /// </summary>
        private Color SelectColour(string title, Color current)
        {
            AlphaColourDialog dlg = new AlphaColourDialog(title);
            dlg.Color = current;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                return dlg.Color;
            }
            return current;
        }

        private void OnSelectForeground(object sender, System.EventArgs e)
        {
            m_foreground = SelectColour("Select foreground colour", m_foreground);
            m_foreSwatch.BackColor = m_foreground;
        }

        private void OnSelectBackground(object sender, System.EventArgs e)
        {
            m_background = SelectColour("Select background colour", m_background);
            m_backSwatch.BackColor = m_background;
        }
    }
}
