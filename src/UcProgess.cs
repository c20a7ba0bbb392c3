/*
 * A progress bar drawn from bands of a resource image, stored as the background image of the child
 * panel pnl. The image is read as 200×25 bands at y=0, y=25 and y=50. The y=50 band is clipped to
 * a width proportional to Value/Max. Value is capped at Max, and Max is kept positive so the ratio
 * can always be computed. Any Text is drawn centred in white on top.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DownloadSystem
{
    /// <summary>
    /// 画像で描画する、大きな数値に対応したProgressBar
    /// </summary>
    public class UcProgess : UserControl
    {
        private float _Value = 0f;
        public float Value
        {
            get => _Value;
            // Only the upper bound is applied: a Value above Max becomes Max, while negative
            // values pass through. Lowering Max later does not re-cap an existing Value, and
            // neither setter repaints the control.
            set => _Value = Math.Min(value, _Max);
        }
        private float _Max = 100f;
        public float Max
        {
            get => _Max;
            // Zero or a negative value becomes 1, so the division in OnPaint never divides by
            // zero.
            set => _Max = value <= 0 ? 1 : value;
        }
        private System.Windows.Forms.Panel pnl;
        private IContainer components = null;
        public UcProgess()
        {
            InitializeComponent();
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pnl = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // pnl
            // 
            this.pnl.BackgroundImage = global::DownloadSystem.Properties.Resources.pnl_BackgroundImage; this.pnl.BackgroundImageLayout = ImageLayout.None;
            this.pnl.Location = new System.Drawing.Point(70, 136);
            this.pnl.Name = "pnl";
            this.pnl.Size = new System.Drawing.Size(179, 98);
            this.pnl.TabIndex = 0;
            // 
            // UcProgess
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.pnl);
            this.Name = "UcProgess";
            this.Size = new System.Drawing.Size(315, 245);
            this.ResumeLayout(false);

        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(Color.Black);

            if (this.Parent?.BackgroundImage != null)
            {
                // Copies the part of the parent's background lying under this control, using
                // Bounds as the source, so the bar sits visually on the parent's image.
                e.Graphics.DrawImage(this.Parent.BackgroundImage, this.ClientRectangle, this.Bounds, GraphicsUnit.Pixel);
            }

            // Fill width in pixels: Value 30 with Max 120 on a 300-pixel bar gives 0.25 × 300 =
            // 75.
            int wX = (int)((_Value / _Max) * this.ClientRectangle.Width);
            if (pnl.BackgroundImage != null)
            {
                // Under 250 pixels, the bands are stretched across the whole width. Wider bars use
                // 100-pixel end caps and a stretched one-pixel middle column, so the ends are not
                // distorted.
                if (this.ClientRectangle.Width < 250)
                {
                    e.Graphics.DrawImage(pnl.BackgroundImage, new Rectangle(0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height), new Rectangle(0, 0, 200, 25), GraphicsUnit.Pixel);
                    // Order matters: the fill band from y=50 goes between the base band at y=0 and
                    // the band at y=25, which is drawn over it.
                    e.Graphics.DrawImage(pnl.BackgroundImage, new Rectangle(0, 0, wX, this.ClientRectangle.Height), new Rectangle(0, 50, 200, 25), GraphicsUnit.Pixel);
                    e.Graphics.DrawImage(pnl.BackgroundImage, new Rectangle(0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height), new Rectangle(0, 25, 200, 25), GraphicsUnit.Pixel);
                }
                else
                {
                    //ゲージ表示は　明色->背景暗色
                    e.Graphics.DrawImage(pnl.BackgroundImage, new Rectangle(0, 0, 100, this.ClientRectangle.Height), new Rectangle(0, 0, 100, 25), GraphicsUnit.Pixel);
                    e.Graphics.DrawImage(pnl.BackgroundImage, new Rectangle(this.ClientRectangle.Width - 100, 0, 100, this.ClientRectangle.Height), new Rectangle(100, 0, 100, 25), GraphicsUnit.Pixel);
                    // The middle spans Width-199 pixels, so it overlaps the right cap by one
                    // pixel. At width 400 it covers x 100 to 300, and the cap starts at 300.
                    e.Graphics.DrawImage(pnl.BackgroundImage, new Rectangle(100, 0, this.ClientRectangle.Width - 199, this.ClientRectangle.Height), new Rectangle(100, 0, 1, 25), GraphicsUnit.Pixel);
                    //ゲージ表示チェック
                    e.Graphics.DrawImage(pnl.BackgroundImage, new Rectangle(0, 0, wX, this.ClientRectangle.Height), new Rectangle(0, 50, 200, 25), GraphicsUnit.Pixel);
                    //ゲージ表示:明色
                    e.Graphics.DrawImage(pnl.BackgroundImage, new Rectangle(0, 0, 100, this.ClientRectangle.Height), new Rectangle(0, 25, 100, 25), GraphicsUnit.Pixel);
                    e.Graphics.DrawImage(pnl.BackgroundImage, new Rectangle(this.ClientRectangle.Width - 100, 0, 100, this.ClientRectangle.Height), new Rectangle(100, 25, 100, 25), GraphicsUnit.Pixel);
                    e.Graphics.DrawImage(pnl.BackgroundImage, new Rectangle(100, 0, this.ClientRectangle.Width - 199, this.ClientRectangle.Height), new Rectangle(100, 25, 1, 25), GraphicsUnit.Pixel);
                }
            }

            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;


            if (!string.IsNullOrEmpty(this.Text))
            {
                using (var sf = new StringFormat())
                using (var brush = new SolidBrush(Color.White))
                {
                    sf.Alignment = StringAlignment.Center;
                    sf.LineAlignment = StringAlignment.Center;
                    e.Graphics.DrawString(this.Text, this.Font, brush, this.ClientRectangle, sf);
                }
            }
            // Called last, so Paint handlers draw over the bar and the text.
            base.OnPaint(e);
        }

    }
}
