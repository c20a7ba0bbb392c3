/*
 * An owner-drawn ListBox that paints each fixed-height row with either the parent's background
 * image or its back colour. Over that it draws a selection tint, a check box that mirrors
 * selection, and the item text. The row whose text equals CurrentVersionName is drawn in green
 * with a "(LOCAL)" tag after it. SetArray replaces the items and resizes the control so every row
 * fits.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DownloadSystem
{
    public class ListUx : ListBox
    {
        //拡張 [Round/Classic/Check]
        public enBackStyle BackStyle = enBackStyle.Classic;
        public enum enBackStyle { Round, Classic, Check }
        //編集関係
        public static int ItmHeight = 28;
        /// <summary>
        /// A shared format with near alignment and vertical centring. Drawing the item text at a
        /// point on the row's midline therefore centres the text vertically.
        /// </summary>
        private readonly StringFormat sf = new StringFormat();

        // 現在のバージョンを保存するための変数
        public string CurrentVersionName = "";

        public ListUx()
        {
            BackStyle = enBackStyle.Check;
            this.BorderStyle = System.Windows.Forms.BorderStyle.None;
            sf.Alignment = StringAlignment.Near;
            sf.LineAlignment = StringAlignment.Center;
            this.Font = new Font("ＭＳ ゴシック", 13.5f);
            IntegralHeight = false;
            // ItmHeight is static and is read here only once, so changing it later affects only
            // lists created afterwards.
            ItemHeight = ItmHeight;
            DrawMode = DrawMode.OwnerDrawFixed;
            this.BackColor = Color.FromArgb(24, 32, 40);
            // Every instance starts with these five items; the string[] constructor then replaces
            // them.
            SetArray(new string[] { "Clear", "Gradation", "Tiling", "Decoration", "Save" });
        }
        public ListUx(string[] s) : this()
        {
            SetArray(s);
        }
        public void SetArray(string[] s)
        {
            Items.Clear();
            Items.AddRange(s);
            // With items present, the height becomes count × ItemHeight, e.g. 5 × 28 = 140 pixels,
            // showing every row at once. An empty array leaves the height as it was.
            if (Items.Count > 0)
            {
                //リスト設定
                this.Height = Items.Count * ItemHeight;
                // Setting Text to the first item's string selects the matching item in the
                // ListBox.
                this.Text = Items[0].ToString();//設定先頭
            }
        }
        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            e.ItemHeight = ItemHeight;
            base.OnMeasureItem(e);
        }
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

            // An empty list raises draw calls with Index -1, so out-of-range indices return before
            // anything is painted.
            if (e.Index < 0 || e.Index >= this.Items.Count) return;
            // A row can only be marked current when CurrentVersionName is non-empty.
            bool isCurrent = !string.IsNullOrEmpty(CurrentVersionName) && this.Items[e.Index].ToString() == CurrentVersionName;

            //範囲設定
            bool selected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;

            //背景塗り
            if (this.Parent?.BackgroundImage != null)
            {
                //親の背景画像を切り出して描画
                RectangleF rcDest = new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);

                //BackGround
                RectangleF rcBack = rcDest;
                // Offsetting the row by the list's own position in its parent picks the matching
                // patch of the parent's image, so the row looks transparent. A row at y=28 in a
                // list at (10,50) copies parent pixels from (10,78).
                rcBack.Offset(this.Bounds.X, this.Bounds.Y);

                e.Graphics.DrawImage(this.Parent.BackgroundImage, rcDest, rcBack, GraphicsUnit.Pixel);

            }
            else
            {
                using (var sb = new SolidBrush(this.BackColor))
                {
                    e.Graphics.FillRectangle(sb, e.Bounds);
                }
            }

            // 選択処理
            if (selected)
            {
                using (var selBrush = new SolidBrush(Color.FromArgb(80, 0, 168, 255)))
                {
                    e.Graphics.FillRectangle(selBrush, e.Bounds);
                }
            }

            // チェックボックス
            int boxSize = 15;
            // Centres the 15-pixel box vertically: with a row height of 28, boxY = Y + 6.
            int boxY = e.Bounds.Y + (e.Bounds.Height - boxSize) / 2;

            // The check box reflects selection only; it holds no separate checked state.
            ControlPaint.DrawCheckBox(
                e.Graphics,
                e.Bounds.X + 8, boxY,
                boxSize, boxSize,
                selected ? ButtonState.Checked : ButtonState.Normal
            );

            // --- テキスト描画 (State管理されていれば選択色、なければ標準) ---

            Brush mainBrush;
            // Selection wins over the current-version colour, so a selected current row is yellow,
            // not green.
            if (selected) mainBrush = Brushes.Yellow;
            else if (isCurrent) mainBrush = Brushes.LightGreen;
            else mainBrush = Brushes.LightGray;
            //文字位置無調整
            var point = new Point((e.Bounds.X + 30), e.Bounds.Y + (e.Bounds.Height / 2));
            // バージョン名の描画
            e.Graphics.DrawString(this.Items[e.Index].ToString(), e.Font, mainBrush, point, sf);

            // 現在のバージョンだけ後ろにタグを付ける
            // --- Localタグの描画 ---
            if (isCurrent)
            {
                // メインの文字より一回り小さいフォント
                using (Font localFont = new Font(this.Font.Name, 9.5f, FontStyle.Bold))
                using (Brush localBrush = new SolidBrush(Color.FromArgb(46, 204, 113)))
                {

                    //文字有りの場合位置よう調整
                    //描画位置の計算（バージョン名テキストの終わり位置 + 5px）
                    var textSize = e.Graphics.MeasureString(this.Items[e.Index].ToString(), e.Font);
                    // The text starts 30 pixels in, so placing the tag at X + 35 + measured width
                    // leaves about a 5-pixel gap after the name.
                    float localX = e.Bounds.X + 35 + textSize.Width;
                    PointF localPoint = new PointF(localX, e.Bounds.Y + (e.Bounds.Height / 2f));
                    //位置調整上記の結果
                    using (StringFormat sft = new StringFormat())
                    {
                        sft.LineAlignment = StringAlignment.Center; // Y軸も中央
                        e.Graphics.DrawString("(LOCAL)", localFont, localBrush, localPoint, sft);
                    }

                }
            }

        }
    }
}
