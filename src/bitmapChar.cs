using System;
using System.Drawing;
using System.IO;

namespace BitmapFontEd
{
    /// <summary>
    /// Holds one glyph as a Width x Height grid of colours indexed [x, y]. A pixel counts as used
    /// when its alpha is non-zero, whatever its RGB. Every edit sets the Changed flag. Only
    /// construction, Output and Input clear it, and the copy constructor takes it from the source.
    /// </summary>
    public class BitmapChar
    {
        private int m_width;
        private int m_height;
        private Color[,] m_data;
        private bool m_changed;

        /// <summary>
        /// Creates a BitmapChar object.  Automatically sets the
        /// size of the character and clears it (to all transparent)
        /// </summary>
        /// <param name="width">The width of the character</param>
        /// <param name="height">The height of the character</param>
        public BitmapChar(int width, int height)
        {
            CheckSize(width, height);
            this.m_width = width;
            this.m_height = height;
            // Make some new storage and clear it
            m_data = new Color[m_width, m_height];
            // Clear raises the changed flag, so it is reset on the next line and a new glyph
            // starts unchanged.
            Clear(Color.Transparent);
            m_changed = false;
        }
        
        /// <summary>
        /// Creates a BitmapChar with some default size (16x16)
        /// </summary>
        public BitmapChar() : this(16, 16) {}
        
        /// <summary>
        /// Creates a BitmapChar by duplicating another one
        /// </summary>
        /// <param name="old">The BitmapChar to copy</param>
        public BitmapChar(BitmapChar old)
        {
            this.m_width = old.m_width;
            this.m_height = old.m_height;
            this.m_data = new Color[this.m_width, this.m_height];
            for(int x=0; x<this.m_width; x++)
            {
                for(int y=0; y<this.m_height; y++)
                {
                    this.m_data[x, y] = old.m_data[x, y];
                }
            }
            this.m_changed = old.m_changed;
        }
        
        /// <summary>
        /// Gets the width of the character in pixels
        /// </summary>
        public int Width {
            get { return m_width; }
        }
        
        /// <summary>
        /// Gets the height of the character in pixels
        /// </summary>
        public int Height {
            get { return m_height; }
        }

        /// <summary>
        /// Gets the value of the "changed" flag.  This flag
        /// indicates that a change has been made to the character
        /// and a redraw is required
        /// </summary>
        public bool Changed {
            get { return m_changed; }
        }

        /// <summary>
        /// Gets the first used row in the character (i.e. the highest
        /// row with some non-transparent data in it)
        /// </summary>
        public int FirstUsedRow {
            get {
                // Returns -1 when no pixel has non-zero alpha, including for a zero-sized glyph,
                // so callers must check before using it as an index.
                for(int yp=0; yp<m_height; yp++)
                {
                    for(int xp=0; xp<m_width; xp++)
                    {
                        if(m_data[xp, yp].A != 0)
                        {
                            return yp;
                        }
                    }
                }
                return -1;
            }
        }
        
        /// <summary>
        /// Gets the first used column in the character (i.e. the
        /// leftmost column with some non-transparent data in it)
        /// </summary>
        public int FirstUsedColumn {
            get {
                // Scans column by column, so the first hit is the leftmost used column. Returns -1
                // when nothing is used.
                for(int xp=0; xp<m_width; xp++)
                {
                    for(int yp=0; yp<m_height; yp++)
                    {
                        if(m_data[xp, yp].A != 0)
                        {
                            return xp;
                        }
                    }
                }
                return -1;
            }
        }

        /// <summary>
        /// Gets the last used row in the character (i.e. the 
        /// lowest row with some non-transparent data in it)
        /// </summary>
        public int LastUsedRow {
            get {
                // Scans from the bottom up. Returns -1 when nothing is used.
                for(int yp=m_height-1; yp>=0; yp--)
                {
                    for(int xp=0; xp<m_width; xp++)
                    {
                        if(m_data[xp, yp].A != 0)
                        {
                            return yp;
                        }
                    }
                }
                return -1;
            }
        }

        /// <summary>
        /// Gets the last used column in the character (i.e. the
        /// rightmost column with some non-transparent data in it)
        /// </summary>
        public int LastUsedColumn {
            get {
                // Scans from the right. Returns -1 when nothing is used.
                for(int xp=m_width-1; xp>=0; xp--)
                {
                    for(int yp=0; yp<m_height; yp++)
                    {
                        if(m_data[xp, yp].A != 0)
                        {
                            return xp;
                        }
                    }
                }
                return -1;
            }
        }
        
        /// <summary>
        /// Expands or shrinks the size of the character.  Preserves
        /// character data in the top left corner.
        /// </summary>
        public void Resize(int width, int height)
        {
            CheckSize(width, height);
            // The same size returns early and leaves both the data and the changed flag untouched.
            if(width==m_width && height==m_height)
                return;

            // Make new storage
            Color[,] data = new Color[width, height];

            // Clear it
            for(int yp=0; yp<height; yp++)
            {
                // Filled with Color.Transparent rather than left at the default Color value. The
                // default also has zero alpha, but it saves as different bytes.
                for(int xp=0; xp<width; xp++)
                {
                    data[xp, yp] = Color.Transparent;
                }
            }

            // Copy data across
            int w = Math.Min(width, m_width);
            // Only the overlap is copied. Resizing 16x16 to 8x20 keeps columns 0-7 and rows 0-15,
            // and rows 16-19 stay transparent. Shrinking discards the rest for good.
            int h = Math.Min(height, m_height);
            for(int xp=0; xp<w; xp++)
            {
                for(int yp=0;yp<h; yp++)
                {
                    data[xp, yp] = m_data[xp, yp];
                }
            }
            
            // Save the new values
            m_width = width;
            m_height = height;
            m_data = data;
            
            // Redraw required
            m_changed = true;
        }
        
        /// <summary>
        /// Gets/sets a pixel value
        /// </summary>
        public Color this[int x, int y] {
            // An out-of-range x or y throws IndexOutOfRangeException from the array.
            get { return m_data[x, y]; }
            set { 
                m_data[x, y] = value; 
                // Any write marks the glyph changed, even if it stores the same colour.
                m_changed = true;
            }
        }
        
        /// <summary>
        /// Fills the character with a specific colour
        /// </summary>
        /// <param name="c">Colour to use</param>
        public void Clear(Color c)
        {
            for(int yp=0; yp<m_height; yp++)
            {
                for(int xp=0; xp<m_width; xp++)
                {
                    m_data[xp, yp] = c;
                }
            }
            m_changed = true;
        }

        /// <summary>
        /// Mirrors the character horizontally
        /// </summary>
        public void MirrorHorizontal()
        {
            // Make some new storage
            Color[,] buf = new Color[m_width, m_height];

            // Copy the data across
            for(int yp=0; yp<m_height; yp++)
            {
                for(int xp=0; xp<m_width; xp++)
                {
                    // Column x takes source column Width-1-x, so in a 16-wide glyph column 0 swaps
                    // with column 15. Every cell is overwritten, so buf needs no clearing.
                    buf[xp, yp] = m_data[m_width-xp-1, yp];
                }
            }

            // Save it
            m_data = buf;
            m_changed = true;
        }
        
        /// <summary>
        /// Mirror the character vertically
        /// </summary>
        public void MirrorVertical()
        {
            // Make some new storage
            Color[,] buf = new Color[m_width, m_height];
            
            // Copy the data across
            for(int yp=0; yp<m_height; yp++)
            {
                for(int xp=0; xp<m_width; xp++)
                {
                    // Row y takes source row Height-1-y.
                    buf[xp, yp] = m_data[xp, m_height-yp-1];
                }
            }

            // Save it
            m_data = buf;
            m_changed = true;
        }
        
        /// <summary>
        /// Scrolls the character.  Wraps around.
        /// </summary>
        /// <param name="dx">number of pixels to scroll horizonally</param>
        /// <param name="dy">number of pixels to scroll vertically</param>
        public void Scroll(int dx, int dy)
        {
            // Make some new storage
            Color[,] buf = new Color[m_width, m_height];
            
            // Copy the data
            for(int yp=0; yp<m_height; yp++)
            {
                for(int xp=0; xp<m_width; xp++)
                {
                    // Each pixel moves to (x+dx, y+dy), wrapped. With width 16 and dx=-1, column 0
                    // lands in column 15. Every target is hit exactly once, so buf needs no
                    // clearing.
                    buf[Mod(xp+dx, m_width), 
                        Mod(yp+dy, m_height)] = m_data[xp, yp];
                }
            }
            
            // Save it
            m_data = buf;
            m_changed = true;
        }
        
        /// <summary>
        /// Rotates the character right.  Only stuff that fits into the
        /// character area (after rotation) is preserved.  This means that
        /// non-square characters will loose corners (so expand the size
        /// beforehand if you need to).
        /// </summary>
        public void RotateRight()
        {
            // Make some new storage
            Color[,] buf = new Color[m_width, m_height];
            
            // Work out the size of the largest square
            int mindim = Math.Min(m_width, m_height);

            // Copy the data as best we can
            for(int yp=0; yp<m_height; yp++)
            {
                for(int xp=0; xp<m_width; xp++)
                {
                    long rx, ry;
                    // Pixel (x, y) goes to (mindim-1-y, x), so in a 3x3 glyph the top-left pixel
                    // lands top-right. For an 8x4 glyph mindim is 4, and only the top-left 4x4
                    // square survives.
                    rx = mindim-yp-1;
                    ry = xp;
                    // Targets outside the grid are dropped, including a negative rx when y >=
                    // mindim. Cells that no pixel lands on keep the default Color value, whose
                    // alpha is zero, so the scans and overlays treat them as unused.
                    if(rx>=0 && rx<m_width && ry>=0 && ry<m_height)
                    {
                        buf[rx, ry] = m_data[xp, yp];
                    }
                }
            }
            
            // Save it
            m_data = buf;
            m_changed = true;
        }
        
        /// <summary>
        /// Rotates the character left.  Only stuff that fits into the
        /// character area (after rotation) is preserved.  This means that
        /// non-square characters will loose corners (so expand the size
        /// beforehand if you need to).
        /// </summary>
        public void RotateLeft()
        {
            // Make some new storage
            Color[,] buf = new Color[m_width, m_height];
            
            // Work out the size of the largest square
            int mindim = Math.Min(m_width, m_height);

            // Copy the data as best we can
            for(int yp=0; yp<m_height; yp++)
            {
                for(int xp=0; xp<m_width; xp++)
                {
                    long rx, ry;
                    rx = yp;
                    // Pixel (x, y) goes to (y, mindim-1-x), so in a 3x3 glyph the top-left pixel
                    // lands bottom-left. Clipping and unfilled cells behave as in RotateRight.
                    ry = mindim-xp-1;
                    if(rx>=0 && rx<m_width && ry>=0 && ry<m_height)
                    {
                        buf[rx, ry] = m_data[xp, yp];
                    }
                }
            }
            
            // Save it
            m_data = buf;
            m_changed = true;
        }
        
        /// <summary>
        /// Adds a bitmap-based drop shadow effect
        /// </summary>
        /// <param name="dx">Horizontal offset of the shadow</param>
        /// <param name="dy">Vertical offset of the shadow</param>
        /// <param name="col">Colour of the shadow</param>
        public void DropShadow(int dx, int dy, Color col)
        {
            // Details:
            // As a bitmap-based system we can't do it exactly (i.e
            // can't blend the shadow into various colour densities)
            // as it's a one solid colour where the character would 
            // be opaque and one solid colour where the character would be
            // transparent.  This method uses a combination of actual
            // shifting the original character data, and a temporary buffer.
            
            // Make some new storage
            Color[,] buf = new Color[m_width, m_height];
            
            // Clear it
            for(int yp=0; yp<m_height; yp++)
            {
                for(int xp=0; xp<m_width; xp++)
                {
                    buf[xp, yp] = Color.Transparent;
                }
            }
            
            // Locate the spaces where we need to keep the shadow
            for(int ys=0; ys<m_height; ys++)
            {
                for(int xs=0; xs<m_width; xs++)
                {
                    // Only if this position is opaque
                    if(m_data[xs, ys].A!=0)
                    {
                        // Work out the shadow position
                        int xb = xs + dx;
                        // With dx=1 and dy=1, an opaque pixel at (2, 3) casts onto (3, 4).
                        int yb = ys + dy;
                        
                        // Keep the shadow if it needs keeping
                        if(xb>=0 && xb<m_width && yb>=0 && yb<m_height && m_data[xb, yb].A==0)
                        {
                            // Shadow is written only where the glyph itself is transparent, so it
                            // never covers the glyph. The test reads m_data rather than buf, so
                            // shadow cells laid down earlier cast no further shadow. Offsets that
                            // leave the grid are dropped, not wrapped.
                            buf[xb, yb] = col;
                        }
                    }
                }
            }
            
            // Dump it for debug
            Util.DumpAlpha("Shadow Overlay", buf);
            
            // Now overlay this buffer on top of the original data
            for(int yp=0; yp<m_height; yp++)
            {
                for(int xp=0; xp<m_width; xp++)
                {
                    // Only cells with non-zero alpha are copied, so a shadow colour with zero
                    // alpha leaves the glyph unchanged.
                    if(buf[xp, yp].A != 0)
                    {
                        m_data[xp, yp] = buf[xp, yp];
                    }
                }
            }
            
            // Cause a redraw
            m_changed = true;
        }
        
        /// <summary>
        /// Outlines an (anti-aliased) font by using an overlay
        /// </summary>
        /// <param name="col">colour of the outline</param>
        public void Edge(Color col)
        {
            // Make some storage
            Color[,] buf = new Color[m_width, m_height];
                
            // Clear it
            for(int yp=0; yp<m_height; yp++)
            {
                for(int xp=0; xp<m_width; xp++)
                {
                    buf[xp, yp] = Color.Transparent;
                }
            }
                
            // Locate the spaces where we need to keep the outline
            for(int ys=0; ys<m_height; ys++)
            {
                for(int xs=0; xs<m_width; xs++)
                {
                    // Only if this position is opaque
                    if(m_data[xs, ys].A!=0)
                    {
                        // Keep the pixels around this one
                        for(int drx=-1; drx<2; drx++)
                        {
                            // Marks all eight neighbours, diagonals included, giving an outline
                            // one pixel thick. The centre always fails the transparency test below
                            // because it is opaque.
                            for(int dry=-1; dry<2; dry++)
                            {
                                // Work out the shadow position
                                int xb = xs + drx;
                                int yb = ys + dry;
                                
                                // Keep the shadow if it needs keeping
                                if(xb>=0 && xb<m_width && yb>=0 && yb<m_height && m_data[xb, yb].A==0)
                                {
                                    // Only transparent cells take the outline. They are judged
                                    // against the original data, so outline cells never grow
                                    // further outline.
                                    buf[xb, yb] = col;
                                }
                            }
                        }
                    }
                }
            }
                
            // Dump it for debug
            Util.DumpAlpha("Edge Overlay", buf);
                
            // Now overlay this buffer on top of the original data
            for(int yp=0; yp<m_height; yp++)
            {
                for(int xp=0; xp<m_width; xp++)
                {
                    // As with the shadow, an outline colour with zero alpha changes nothing.
                    if(buf[xp, yp].A != 0)
                    {
                        m_data[xp, yp] = buf[xp, yp];
                    }
                }
            }
            
            // Cause a redraw
            m_changed = true;
        }

        /// <summary>
        /// Writes a character to the specified stream
        /// </summary>
        /// <param name="stream">The output stream</param>
        public void Output(Stream stream)
        {
            // Layout is width and height as 4-byte little-endian ints, then 4 bytes per pixel in
            // B, G, R, A order, column by column (x outer, y inner). Input reads in exactly this
            // order.
            Util.WriteInt(stream, m_width);
            Util.WriteInt(stream, m_height);
            for(int x=0; x<m_width; x++)
            {
                for(int y=0; y<m_height; y++)
                {
                    stream.WriteByte(m_data[x, y].B);
                    stream.WriteByte(m_data[x, y].G);
                    stream.WriteByte(m_data[x, y].R);
                    stream.WriteByte(m_data[x, y].A);
                }
            }
            // Saving clears the flag because the glyph now matches what was written.
            m_changed=false;
        }

        /// <summary>
        /// Reads a character from a stream
        /// </summary>
        /// <param name="stream">The input stream</param>
        /// <returns>A populated character</returns>
        public static BitmapChar Input(Stream stream)
        {
            int w, h;
            w = Util.ReadInt(stream);
            h = Util.ReadInt(stream);
            // Each pixel takes four bytes, so the stream must hold them all
            if(w>=0 && h>=0 && stream.CanSeek &&
               (long)w * h * 4 > stream.Length - stream.Position)
            {
                throw new EndOfStreamException("Character data exceeds the end of the file");
            }
            // Negative sizes skip the length check and are rejected here by CheckSize with
            // ArgumentException. The check above multiplies in long so that, for example, 65536 x
            // 65536 does not overflow int. It is skipped for streams that cannot seek.
            BitmapChar c = new BitmapChar(w, h);
            for(int x=0; x<w; x++)
            {
                for(int y=0; y<h; y++)
                {
                    int b = stream.ReadByte();
                    int g = stream.ReadByte();
                    int r = stream.ReadByte();
                    int a = stream.ReadByte();
                    // A read past the end returns -1, which Color.FromArgb rejects with
                    // ArgumentException.
                    c[x, y] = Color.FromArgb(a, r, g, b);
                }
            }
            // Cleared because every pixel write above set it.
            c.m_changed = false;
            return c;
        }

        /// <summary>
        /// Checks the specified size for negatives
        /// </summary>
        /// <param name="width">The width to check</param>
        /// <param name="height">The heright to check</param>
        private void CheckSize(int width, int height)
        {
            // Zero is accepted, giving an empty glyph that every scan reports as unused (-1).
            if(width<0 || height<0)
            {
                throw new ArgumentException("Cannot use negative sizes");
            }
        }

        /// <summary>
        /// Like the C/C++ '%' operator but always returns a positive value
        /// </summary>
        /// <param name="v">The value</param>
        /// <param name="m">The modulo</param>
        private int Mod(int v, int m)
        {
            // The C# % operator keeps the sign of v (-3 % 16 is -3), so v is raised first. Mod(-3,
            // 16) is 13 and Mod(17, 16) is 1. m must be positive.
            while(v<0)
            {
                v += m;
            }
            return v % m;
        }
    }
}
