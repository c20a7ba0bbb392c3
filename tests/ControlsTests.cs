/*
 * Renders the custom controls into bitmaps and checks their pixels for colours, bands of text rows
 * and brightness. Protected paint and mouse methods are invoked by reflection, without showing a
 * window. The button test takes its button from a new main form, so its colours and two-line text
 * come from there. The folder test restores its environment variable and removes the folders it
 * made.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace DownloadSystem.Tests
{
    public class ControlsTests
    {
        private static readonly Color Fill = Color.FromArgb(0, 168, 255);
        private static readonly Color Back = Color.FromArgb(40, 45, 50);

        private static Bitmap Draw(Control c)
        {
            var bmp = new Bitmap(c.Width, c.Height);
            c.DrawToBitmap(bmp, new Rectangle(0, 0, c.Width, c.Height));
            return bmp;
        }

        private static bool Near(Color a, Color b)
        {
            // Sums the channel differences and ignores alpha; for example, (0,168,255) against
            // (10,160,250) sums to 23, which counts as near.
            return Math.Abs(a.R - b.R) + Math.Abs(a.G - b.G) + Math.Abs(a.B - b.B) < 30;
        }

        // Whether any pixel of the band of rows holds the colour.
        private static bool Holds(Bitmap bmp, int top, int bottom, Color c)
        {
            for (int y = top; y < bottom; y++)
                for (int x = 0; x < bmp.Width; x++)
                    if (Near(bmp.GetPixel(x, y), c)) return true;
            return false;
        }

        private static int Brightness(Color c)
        {
            // Sum of the three channels, from 0 to 765; the button test compares its edges with
            // the fill's sum.
            return c.R + c.G + c.B;
        }

        // Calls a protected event method of the control, as Windows Forms would.
        private static void Raise(Control c, string handler, EventArgs e)
        {
            // The method is looked up on Control, so Invoke still runs a derived control's
            // override.
            typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(c, new object[] { e });
        }

        // Raises a protected mouse event of the control, as the mouse would.
        private static void Mouse(Control c, string handler)
        {
            Raise(c, handler, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
        }

        // Whether a repaint of the right half alone, as when a window uncovers it, draws there what
        // the full paint drew.
        private static bool RepaintsHalfAsWhole(Control c)
        {
            // Both bitmaps start as the full paint, and only the right half of part is painted
            // again under a clip, so any pixel that differs comes from that repaint.
            Bitmap full = Draw(c), part = Draw(c);
            // The right half takes the odd column: a width of 251 gives x from 125 and a width of
            // 126.
            var half = new Rectangle(c.Width / 2, 0, c.Width - c.Width / 2, c.Height);
            using (Graphics g = Graphics.FromImage(part))
            {
                g.SetClip(half);
                Raise(c, "OnPaint", new PaintEventArgs(g, half));
            }
            for (int y = 0; y < c.Height; y++)
                for (int x = 0; x < c.Width; x++)
                    if (full.GetPixel(x, y) != part.GetPixel(x, y)) return false;
            return true;
        }

        [Fact]
        public void GetFolderPathRedirectsOneDriveAndCreatesMissingFolders()
        {
            string tmp = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string desktop = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Desktop");
            // Remembers whether Desktop was already there, so the cleanup deletes it only if the
            // test made it.
            bool existed = Directory.Exists(desktop);
            try
            {
                // A Desktop under a OneDrive folder is expected to come back as the profile's own
                // Desktop, created if missing.
                Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", Path.Combine(tmp, "OneDrive", "Desktop"));
                Assert.Equal(desktop, FILE.GetFolderPath(Environment.SpecialFolder.Desktop));
                Assert.True(Directory.Exists(desktop));

                string plain = Path.Combine(tmp, "Local", "Desktop");
                Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", plain);
                Assert.Equal(plain, FILE.GetFolderPath(Environment.SpecialFolder.Desktop));
                Assert.True(Directory.Exists(plain));
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", null);
                if (!existed && Directory.Exists(desktop)) Directory.Delete(desktop);
                if (Directory.Exists(tmp)) Directory.Delete(tmp, true);
            }
        }

        [Fact]
        public void UcProgessFillsValueOverMaxOfTheWidth()
        {
            // A narrow bar stretches the sprite, a wide one draws caps and a middle column.
            foreach (int width in new[] { 200, 300 })
            {
                using (var prg = new UcProgess { Size = new Size(width, 25), Max = 2, Value = 1 })
                {
                    // The sample points sit 3 px either side of the fill's end at half the width:
                    // x 97 and 103 for a width of 200.
                    int wX = width / 2;
                    Bitmap bmp = Draw(prg);
                    Assert.True(Near(Fill, bmp.GetPixel(wX - 3, 12)));
                    Assert.True(Near(Back, bmp.GetPixel(wX + 3, 12)));
                    Assert.True(Near(Back, bmp.GetPixel(width - 3, 12)));
                    Assert.True(RepaintsHalfAsWhole(prg));
                }
            }
            using (var prg = new UcProgess { Size = new Size(200, 25) })
            {
                // Above Max is drawn as Max; a Max of 0 is taken as 1.
                prg.Max = 4;
                prg.Value = 10;
                // The test expects a Value of 10 to read back as 4, filling the bar to x 197.
                Assert.Equal(4f, prg.Value);
                Assert.True(Near(Fill, Draw(prg).GetPixel(197, 12)));
                // With a Max of 0 counted as 1, a Value of 0.5 fills half of 200 px, so 97 is
                // filled and 103 is empty.
                prg.Max = 0;
                prg.Value = 0.5f;
                Bitmap bmp = Draw(prg);
                Assert.True(Near(Fill, bmp.GetPixel(97, 12)));
                Assert.True(Near(Back, bmp.GetPixel(103, 12)));

                // There is no white anywhere until Text is set, so the white comes only from the
                // text.
                Assert.False(Holds(bmp, 0, 25, Color.White));
                prg.Text = "WWW";
                Assert.True(Holds(Draw(prg), 0, 25, Color.White));
            }
        }

        [Fact]
        public void ListUxTagsCurrentRowAndDrawsSelection()
        {
            using (var lst = new ListUx(new[] { "1.0", "1.1", "1.2" }) { Width = 200 })
            {
                Assert.Equal(3 * lst.ItemHeight, lst.Height);
                Assert.Equal("1.0", lst.Text);

                Color local = Color.FromArgb(46, 204, 113);
                lst.CurrentVersionName = "1.1";
                lst.SelectedIndex = 2;
                // Rows are h px high from the top: row 0 spans y 0 to h, row 1 spans h to 2h, and
                // row 2 spans 2h to 3h.
                int h = lst.ItemHeight;
                Bitmap bmp = Draw(lst);
                // Only the row of CurrentVersionName, "1.1" at index 1, holds the green; the
                // selected row 2 does not.
                Assert.False(Holds(bmp, 0, h, local));
                Assert.True(Holds(bmp, h, 2 * h, local));
                Assert.False(Holds(bmp, 2 * h, 3 * h, local));

                // The selected row has the selection colour and a checked box.
                Assert.Equal(lst.BackColor.ToArgb(), bmp.GetPixel(195, h + 3).ToArgb());
                // At x 195, near the right edge, the unselected row 1 shows the plain back colour
                // and the selected row 2 does not.
                Assert.NotEqual(lst.BackColor.ToArgb(), bmp.GetPixel(195, 2 * h + 3).ToArgb());
                Assert.False(Holds(bmp, h + 9, h + 19, Color.Black));
                // The box is looked for from 9 to 19 px into each row, and is black there only on
                // the selected row.
                Assert.True(Holds(bmp, 2 * h + 9, 2 * h + 19, Color.Black));
            }
        }

        [Fact]
        public void BtnPlusDrawsPushedBevelWhileDownAndTextOnItsLines()
        {
            using (var frm = new FrmMain())
            {
                // Taken from a new FrmMain so that its size, colours and two-line Text are the
                // ones set there.
                BtnPlus btn = frm.Controls.OfType<BtnPlus>().Single();
                int w = btn.Width, h = btn.Height, back = Brightness(btn.BackColor);

                // Normal: light top-left, dark bottom-right; pushed: dark top-left only.
                Bitmap normal = Draw(btn);
                Assert.True(RepaintsHalfAsWhole(btn));
                Assert.True(Brightness(normal.GetPixel(3, h / 2)) > back);
                Assert.True(Brightness(normal.GetPixel(w - 3, h / 2)) < back);
                Mouse(btn, "OnMouseDown");
                Bitmap pushed = Draw(btn);
                // When pressed, the left edge turns darker and the right edge shows the plain back
                // colour.
                Assert.True(Brightness(pushed.GetPixel(3, h / 2)) < back);
                Assert.Equal(back, Brightness(pushed.GetPixel(w - 3, h / 2)));
                Mouse(btn, "OnMouseUp");
                Assert.Equal(normal.GetPixel(3, h / 2), Draw(btn).GetPixel(3, h / 2));

                // Each line of the Text is a band of its own.
                int bands = 0;
                for (int y = 1; y < h; y++)
                {
                    // Counts rows that hold white while the row above holds none, which is the top
                    // of each text band; the "\n" in the Text gives two.
                    if (Holds(normal, y, y + 1, Color.White) && !Holds(normal, y - 1, y, Color.White)) bands++;
                }
                Assert.Equal(2, bands);

                // Disabled: one flat fill, no bevel.
                btn.Enabled = false;
                Bitmap disabled = Draw(btn);
                Assert.Equal(disabled.GetPixel(10, 4), disabled.GetPixel(3, h / 2));
                Assert.Equal(disabled.GetPixel(10, 4), disabled.GetPixel(w - 3, h / 2));
                Assert.NotEqual(btn.BackColor.ToArgb(), disabled.GetPixel(10, 4).ToArgb());
            }
        }
    }
}
