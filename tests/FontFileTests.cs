/*
 * Checks BitmapCharList's .bmf writing and reading, Util's 32-bit integer helpers, and
 * BitmapChar's used-cell scans and Resize, all in memory. The header test reads bytes 4 to 7 of
 * the output through the Bytes.Skip helper at the end.
 */
using System.Drawing;
using System.IO;
using Xunit;

namespace BitmapFontEd.Tests
{
    /// <summary>
    /// The rules under the jobs: the .bmf format, and the glyph scans and resizing.
    /// </summary>
    public class FontFileTests
    {
        [Fact]
        public void BmfRoundTripKeepsSizesAndColoursWithAlphaAndClearsChanged()
        {
            BitmapCharList font = new BitmapCharList();
            // The glyphs cover a 3x5 size with a half-transparent cell, a 0x0 glyph with no cells,
            // and a full 32x32 one whose corner cell is almost transparent.
            font[0] = new BitmapChar(3, 5);
            font[0][2, 4] = Color.FromArgb(128, 10, 20, 30);
            font[1] = new BitmapChar(0, 0);
            font[94] = new BitmapChar(32, 32);
            font[94][31, 0] = Color.FromArgb(1, 2, 3, 4);
            MemoryStream data = new MemoryStream();
            font.Output(data);
            // Writing clears the Changed flags of the list and of its glyphs.
            Assert.False(font.Changed || font[0].Changed);

            data.Position = 0;
            BitmapCharList read = BitmapCharList.Input(data);
            Assert.False(read.Changed || read[0].Changed);
            // All 95 glyphs are compared, untouched ones included, by size and then by the ARGB of
            // every cell.
            for (int i = 0; i < 95; i++)
            {
                Assert.Equal(font[i].Width + "x" + font[i].Height, read[i].Width + "x" + read[i].Height);
                for (int x = 0; x < font[i].Width; x++)
                {
                    for (int y = 0; y < font[i].Height; y++)
                    {
                        Assert.Equal(font[i][x, y].ToArgb(), read[i][x, y].ToArgb());
                    }
                }
            }
        }

        [Fact]
        public void BmfFixedWidthFlagIsOneOnlyWhenAllWidthsAgree()
        {
            BitmapCharList font = new BitmapCharList();
            MemoryStream data = new MemoryStream();
            font.Output(data);
            // A new font has one width in every glyph, so the int after the four magic bytes is 1,
            // low byte first.
            Assert.Equal(new byte[] { 1, 0, 0, 0 }, data.ToArray().Skip(4, 4));

            // Resizing glyph 94 to 15 wide makes the widths disagree, so the flag becomes 0.
            font[94].Resize(15, 16);
            data = new MemoryStream();
            font.Output(data);
            Assert.Equal(new byte[] { 0, 0, 0, 0 }, data.ToArray().Skip(4, 4));
        }

        [Fact]
        public void IntsAreThirtyTwoBitLittleEndianNegativesIncluded()
        {
            MemoryStream data = new MemoryStream();
            Util.WriteInt(data, 0x01020304);
            Util.WriteInt(data, -2);
            Util.WriteInt(data, int.MinValue);
            // Low byte first: -2 is two's complement fe ff ff ff, and int.MinValue is 00 00 00 80.
            Assert.Equal(new byte[] { 4, 3, 2, 1, 0xfe, 0xff, 0xff, 0xff, 0, 0, 0, 0x80 }, data.ToArray());
            data.Position = 0;
            Assert.Equal(0x01020304, Util.ReadInt(data));
            Assert.Equal(-2, Util.ReadInt(data));
            Assert.Equal(int.MinValue, Util.ReadInt(data));
        }

        [Fact]
        public void UsedScansFindTheEdgesOrMinusOneWhenEmpty()
        {
            BitmapChar ch = Ui.Glyph(".../..#/.../#..");
            Assert.Equal("1 3 0 2", ch.FirstUsedRow + " " + ch.LastUsedRow + " " + ch.FirstUsedColumn + " " + ch.LastUsedColumn);
            ch = new BitmapChar(3, 4);
            // A glyph with no used cell gives -1 from all four scans.
            Assert.Equal("-1 -1 -1 -1", ch.FirstUsedRow + " " + ch.LastUsedRow + " " + ch.FirstUsedColumn + " " + ch.LastUsedColumn);
        }

        [Fact]
        public void ResizeKeepsTheTopLeftData()
        {
            BitmapChar ch = Ui.Glyph("#.../##../...#");
            // Resizing to 6x2 adds blank columns on the right and drops the bottom row; the second
            // call cuts columns and adds blank rows below, and the top-left cells stay put both
            // times.
            ch.Resize(6, 2);
            Assert.Equal("#...../##....", Ui.Art(ch));
            ch.Resize(2, 4);
            Assert.Equal("#./##/../..", Ui.Art(ch));
        }
    }

    internal static class Bytes
    {
        /// <summary>
        /// Copies count bytes from start into a new array; Array.Copy throws if the range runs past
        /// the end.
        /// </summary>
        public static byte[] Skip(this byte[] bytes, int start, int count)
        {
            byte[] part = new byte[count];
            System.Array.Copy(bytes, start, part, 0, count);
            return part;
        }
    }
}
