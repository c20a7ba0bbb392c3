/*
 * A Button subclass that paints itself as a focus-coloured frame, a filled panel, a two-pixel
 * bevel, and centred multi-line text. The bevel switches between raised and pressed, and the
 * text's pixel size shrinks as the number of lines grows. Mouse and key handlers set a private
 * pressed state and invalidate the control, so OnPaint reads that state on the next repaint. MaxH
 * caps the text height of each line.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DownloadSystem
{
    public class BtnPlus : Button
    {
        /// <summary>
        /// Pressed or normal state. The input handlers in the constructor set it, and OnPaint reads
        /// it to choose the bevel.
        /// </summary>
        private ButtonState btn = ButtonState.Normal;
        public string Category = "";
        /// <summary>
        /// Upper bound in pixels on the font height of each line. On a tall button with one line,
        /// the text stops growing at this size.
        /// </summary>
        public int MaxH = 20;
        public BtnPlus()
        {
            // Each handler invalidates after changing the state, because the bevel is drawn only
            // in OnPaint.
            this.MouseDown += (s, e) => { btn = ButtonState.Pushed; this.Invalidate(); };
            this.MouseUp += (s, e) => { btn = ButtonState.Normal; this.Invalidate(); };
            this.KeyDown += (s, e) => { btn = ButtonState.Pushed; this.Invalidate(); };
            this.KeyUp += (s, e) => { btn = ButtonState.Normal; this.Invalidate(); };
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            // The size comes from the whole button, not the dirty area, so a partial repaint lays
            // out the bevel and text as a full one does.
            int w = this.ClientRectangle.Width;
            int h = this.ClientRectangle.Height;
            // The panel fill at (2,2,w-4,h-4) leaves the outer two-pixel ring showing this clear
            // colour, so the ring acts as a focus border.
            Color colorFocused = this.Focused ? Color.FromArgb(0, 168, 255) : Color.FromArgb(20, 25, 32);
            pe.Graphics.Clear(colorFocused);
            pe.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            pe.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            // --- 背景のパネル描画 ---
            using (var bgBrush = new SolidBrush(this.BackColor))
            {
                pe.Graphics.FillRectangle(bgBrush, new Rectangle(2, 2, w - 4, h - 4));
            }

            // --- 枠線のシンプルなベベル ---
            using (Pen lightPen = new Pen(Color.FromArgb(120, 255, 255, 255), 1))
            using (Pen darkPen = new Pen(Color.FromArgb(100, 0, 0, 0), 1))
            {
                if (this.Enabled)
                {
                    // Two passes, each inset by i, give a bevel two pixels thick.
                    for (int i = 0; i < 2; i++)
                    {
                        // The pressed state draws only the dark top and left lines, with no light
                        // highlight, so the face reads as sunken.
                        if (btn == ButtonState.Pushed)
                        {
                            // 押し込み時: 一直線にベベル
                            pe.Graphics.DrawLines(darkPen, new Point[]
                            {
                            new Point(2 + i, h - 2 - i),
                            new Point(2 + i, 2 + i),
                            new Point(w - 2 - i, 2 + i)
                            });
                        }
                        else
                        {
                            // 通常時: 上・左をハイライト、下・右を影
                            pe.Graphics.DrawLines(lightPen, new Point[]
                            {
                            new Point(2 + i, h - 2 - i),
                            new Point(2 + i, 2 + i),
                            new Point(w - 2 - i, 2 + i)
                            });

                            pe.Graphics.DrawLines(darkPen, new Point[]
                            {
                            new Point(2 + i, h - 2 - i),
                            new Point(w - 2 - i, h - 2 - i),
                            new Point(w - 2 - i, 2 + i)
                            });
                        }
                    }
                }
                else
                {
                    //clientrect
                    using (SolidBrush backbrush = new SolidBrush(Color.FromArgb(150, 40, 45, 50)))
                    {
                        // A disabled button gets a semi-transparent dark overlay instead of a
                        // bevel.
                        pe.Graphics.FillRectangle(backbrush, new Rectangle(2, 2, w - 4, h - 4));
                    }
                }
            }
            // --- テキストの改行・自動フォントサイズ対応描画 ---
            using (var sf = new StringFormat())
            {
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;

                // Carriage returns are dropped so that CRLF and LF text split into the same lines.
                string[] lines = this.Text.Replace("\r", "").Split('\n');
                if (lines.Length == 0) return;

                // 上下のマージンを引いた有効な高さを行数で割り、1行あたりのベースサイズを計算
                int foldH = (h - 12) / lines.Length;
                // The usable height is shared among the lines: h=60 with 2 lines gives (60-12)/2 =
                // 24. Any result under 6 is raised to 6.
                if (foldH < 6) foldH = 6; // 最小フォントサイズの下限

                // With the default MaxH of 20, the 24 from that example becomes 20.
                int calcH = Math.Min(foldH, MaxH);

                Color fontColor = this.Enabled ? this.ForeColor : Color.FromArgb(140, 150, 160);

                using (var fnt = new Font(this.Font.Name, calcH, this.Font.Style, GraphicsUnit.Pixel))
                using (var textBrush = new SolidBrush(fontColor))
                {
                    // 上下余白を引いた有効な縦幅の中での垂直センター配置
                    int startY = (h - (calcH * lines.Length)) / 2;

                    // Lines are stacked calcH apart, starting at (h - calcH*lines)/2. For h=60
                    // with two lines of 20, they start at y=10 and y=30.
                    for (int i = 0; i < lines.Length; i++)
                    {
                        // Each box is inset 4 pixels from each side and is calcH+2 tall, so it
                        // overlaps the next line's box by 2 pixels. The StringFormat centres the
                        // line within its box.
                        var rect = new RectangleF(4, startY, w - 8, calcH + 2);
                        pe.Graphics.DrawString(lines[i], fnt, textBrush, rect, sf);
                        startY += calcH;
                    }
                }
            }
        }
    }
}
