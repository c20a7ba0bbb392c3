/*
 * Builds a window stacking the list, the gauge and the button 12 px apart. A click marks the
 * selected item as current and shows its one-based place.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DownloadSystem
{
    /// <summary>
    /// メイン画面: 一覧・ゲージ・ボタン
    /// </summary>
    public class FrmMain : Form
    {
        private ListUx lst;
        private UcProgess prg;
        private BtnPlus btn;
        public FrmMain()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lst = new ListUx();
            this.prg = new UcProgess();
            this.btn = new BtnPlus();
            this.SuspendLayout();
            // 
            // lst
            // 
            this.lst.Location = new System.Drawing.Point(12, 12);
            this.lst.Name = "lst";
            this.lst.Width = 250;
            // 
            // prg
            // 
            this.prg.Location = new System.Drawing.Point(12, this.lst.Bottom + 12);
            this.prg.Name = "prg";
            this.prg.Size = new System.Drawing.Size(250, 25);
            // 
            // btn
            // 
            this.btn.BackColor = Color.FromArgb(40, 48, 56);
            this.btn.ForeColor = Color.White;
            this.btn.Location = new System.Drawing.Point(12, this.prg.Bottom + 12);
            this.btn.Name = "btn";
            this.btn.Size = new System.Drawing.Size(250, 50);
            this.btn.Text = "選択項目を\n現在(LOCAL)にする";
            this.btn.Click += new System.EventHandler(this.btn_Click);
            // 
            // FrmMain
            // 
            this.BackColor = Color.FromArgb(24, 32, 40);
            this.ClientSize = new System.Drawing.Size(274, this.btn.Bottom + 12);
            this.Controls.Add(this.lst);
            this.Controls.Add(this.prg);
            this.Controls.Add(this.btn);
            this.Name = "FrmMain";
            this.Text = "DownloadSystem";
            this.ResumeLayout(false);
        }

        //選択項目を現在のバージョンにし、ゲージに位置を表示
        private void btn_Click(object sender, EventArgs e)
        {
            string name = Convert.ToString(lst.SelectedItem);
            lst.CurrentVersionName = name;
            prg.Max = lst.Items.Count;
            // For example, index 2 of 5 items gives 3 of 5, and no selection (index -1) gives 0.
            prg.Value = lst.SelectedIndex + 1;
            prg.Text = name;
            lst.Invalidate();
            prg.Invalidate();
        }
    }
}
