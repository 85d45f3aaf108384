using System.IO;
using System.Windows.Forms;
using System.Text;

namespace BitmapFontEd
{
    /// <summary>
    /// Static helpers only. The private constructor stops instances being made.
    /// </summary>
    public class Util
    {
        // Message boxes to display to the user
        public static bool YesNo(string s)
        {
            // Returns true only for Yes.
            return MessageBox.Show(s, 
                        "Bitmap Font Editor", MessageBoxButtons.YesNo, 
                        MessageBoxIcon.Question) == DialogResult.Yes;
        }

        public static DialogResult YesNoCancel(string s)
        {
            // Returns the raw result so callers can tell Cancel apart from No.
            return MessageBox.Show(s,
                        "Bitmap Font Editor", MessageBoxButtons.YesNoCancel,
                        MessageBoxIcon.Question);
        }

        public static void Message(string s)
        {
            MessageBox.Show(s,
                        "Bitmap Font Editor", MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
        }

        public static void Error(string s)
        {
            MessageBox.Show(s,
                        "Bitmap Font Editor - ERROR", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
        }
        
        public static void About()
        {
            MessageBox.Show(m_about, 
                        "About Bitmap Font Editor", MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
        }
        
        /// <summary>
        /// This string is used by the About box
        /// </summary>
        private static string m_about =
@"Bitmap Font Editor
Copyright Ian Zalderix 2005

This program is free software; you can redistribute it and/or
modify it under the terms of the GNU General Public License
as published by the Free Software Foundation; either version 2
of the License, or (at your option) any later version.

This program is distributed in the hope that it will be useful,
but WITHOUT ANY WARRANTY; without even the implied warranty of
MERCHANTABILITY or FITNESS FOR A PARTICULAR PURPOSE.  See the
GNU General Public License for more details.

You should have received a copy of the GNU General Public License
along with this program; if not, write to the Free Software
Foundation, Inc., 59 Temple Place - Suite 330, Boston, MA  02111-1307, USA.";

        /// <summary>
        /// Holds a collection of useful static methods
        /// </summary>
        private Util() {}
        
        /// <summary>
        /// Reads an int from a stream (32 bits, LSB first)
        /// </summary>
        /// <param name="str">The stream to read</param>
        /// <returns>The 32-bit integer read</returns>
        public static int ReadInt(Stream str)
        {
            int result = 0;
            for(int i=0; i<4; i++)
            {
              int data = str.ReadByte();
              // Byte i fills bits 8i to 8i+7, so bytes 10 00 00 00 read as 16. The fourth byte
              // reaches the sign bit, so negatives written by WriteInt read back unchanged.
              result |= (data << (i*8));
            }
            return result;
        }
        
        /// <summary>
        /// Writes an int to a stream (32 bits, LSB first)
        /// </summary>
        /// <param name="str">The stream</param>
        /// <param name="l">The 32-bit integer to write out</param>
        public static void WriteInt(Stream str, int l)
        {
            for(uint i=0; i<4; i++)
            {
                // Writes the low byte first. 16 goes out as 10 00 00 00, and -1 as FF FF FF FF
                // because >> keeps the sign.
                str.WriteByte((byte)(l & 0xff));
                l >>= 8;
            }
        }

        /// <summary>
        /// Writes a string to a stream
        /// </summary>
        /// <param name="str">The stream</param>
        /// <param name="s">The string to write out</param>
        public static void WriteString(Stream str, string s)
        {
            // Characters outside ASCII are written as '?'.
            byte[] b = Encoding.ASCII.GetBytes(s);
            str.Write(b, 0, b.Length);
        }
        
        /// <summary>
        /// Reads a string from a stream
        /// </summary>
        /// <param name="str">The stream to read</param>
        /// <param name="len">The length of the string</param>
        /// <returns>The string read</returns>
        public static string ReadString(Stream str, int len)
        {
            byte[] b = new byte[len];
            str.Read(b, 0, len);
            // Bytes above 127 decode as '?'.
            return Encoding.ASCII.GetString(b);
        }

        /// <summary>
        /// Dumps a 2-dimensional array of colour as "alpha art"
        /// </summary>
        /// <param name="title">The title to use</param>
        /// <param name="col">An array of colours</param>
        public static void DumpAlpha(string title, System.Drawing.Color[,] col)
        {
            for(int y=0; y<col.GetLength(1); y++)
            {
                string s = "";
                for(int x=0; x<col.GetLength(0); x++)
                {
                    if(col[x,y].A==0)
                    {
                        s+=".";
                    }
                    else
                    {
                        s += Encoding.ASCII.GetString(new byte[] { (byte)(65+col[x,y].A/10)});
                    }
                }
            }
        }
    }
}
