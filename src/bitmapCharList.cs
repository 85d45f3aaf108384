using System;
using System.Collections;
using System.IO;

namespace BitmapFontEd
{
    /// <summary>
    /// A fixed set of 95 glyphs. The count is not stored in the stream, so Input always reads
    /// exactly 95.
    /// </summary>
    public class BitmapCharList : IEnumerable
    {
        // Number of chars
        private const int CHARS = 95;
        
        // File magic
        private const string MAGIC = "BMF1";
        
        // Array of BitmapChars
        private BitmapChar[] m_list;
        
        // Keeps track of changes
        private bool m_changed;
        
        /// <summary>
        /// Creates a BitmapCharList
        /// </summary>
        public BitmapCharList()
        {
            m_list = new BitmapChar[CHARS];
            for(int i=0;i<CHARS; i++)
            {
                m_list[i] = new BitmapChar();
            }
            m_changed = false;
        }
        
        /// <summary>
        /// Gets/sets a character
        /// </summary>
        public BitmapChar this[int i] {
            get { return m_list[i]; }
            // Only replacing a whole glyph sets this flag. Pixel edits inside a glyph set that
            // glyph's own Changed flag instead.
            set { m_list[i] = value; m_changed=true; }
        }
        
        /// <summary>
        /// Gets/sets the changed flag
        /// </summary>
        public bool Changed {
            get {return m_changed; }
            set { m_changed  = value; }
        }

        /// <summary>
        /// Determines whether all the characters have the 
        /// same width (i.e. this is a fixed width font)
        /// </summary>
        public bool IsFixedWidth {
            get {
                // Every width is compared against glyph 0.
                int x = m_list[0].Width;
                foreach(BitmapChar bc in m_list)
                {
                    if(bc.Width != x)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Gets an enumerator for the characters
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return m_list.GetEnumerator();
        }

        /// <summary>
        /// Writes a BitmapCharList to a stream
        /// </summary>
        /// <param name="stream">The output stream</param>
        public void Output(Stream stream)
        {
            // Write out the magic header
            Util.WriteString(stream, MAGIC);
            
            // Determine whether this is a fixed width font
            // (the way to do this is compare the width of every char)
            if(IsFixedWidth)
            {
                Util.WriteInt(stream, 1);
            }
            else
            {
                Util.WriteInt(stream, 0);
            }
            
            // Write out every character in our font
            foreach(BitmapChar c in m_list)
            {
                // Each glyph's Output also clears that glyph's changed flag.
                c.Output(stream);
            }
            
            // Not changed any more
            m_changed=false;
        }

        /// <summary>
        /// Reads a BitmapCharList from the specified stream
        /// </summary>
        /// <param name="stream">The input stream</param>
        /// <returns>A populated BitmapCharList</returns>
        public static BitmapCharList Input(Stream stream)
        {
            BitmapCharList f = new BitmapCharList();
            // Expects the four ASCII bytes written for MAGIC. Anything else is rejected before any
            // glyph is read.
            string magic = Util.ReadString(stream, 4);
            if(magic!=MAGIC)
            {
                throw new Exception(@"Not a recognised BMF file");
            }
            // The fixed-width flag is read and discarded; IsFixedWidth works it out from the glyph
            // widths instead.
            Util.ReadInt(stream);
            for(int i=0;i<CHARS;i++)
            {
                // A short or corrupt stream throws from BitmapChar.Input, and the half-read list
                // is never returned.
                f.m_list[i] = BitmapChar.Input(stream);
            }
            f.Changed = false;
            return f;
        }
    }
}
