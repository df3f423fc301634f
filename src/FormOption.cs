/*
 * Options dialog whose number boxes and check box are bound to Properties.Settings.Default with
 * OnPropertyChanged, so each edit is written into the settings as soon as it is made. OK and
 * Cancel only set DialogResult for whoever shows the dialog. The two lower buttons ask for
 * confirmation first, then either clear the recent-file list or reset every setting.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace StarPrism
{
    public class FormOption : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonClearRecentFiles;
        private System.Windows.Forms.Button buttonResetSettings;
        private IntUpDown intUpDown1;
        private System.Windows.Forms.Label label1;
        private IntUpDown intUpDown2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private IntUpDown intUpDown3;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.ToolTip toolTip;

        public FormOption()
        {
            InitializeComponent();
        }

        private void buttonClearRecentFiles_Click(object sender, EventArgs e)
        {
            if (MessageBoxUtil.ShowYesNoDialog("最近使ったファイルの履歴を消去します。よろしいですか？") != DialogResult.Yes)
            {
                return;
            }

            // Only the in-memory list is cleared; it reaches disk with a later save of the
            // settings, such as the Save at the end of Program.Main.
            Properties.Settings.Default.RecentPaths.Clear();
        }

        private void buttonResetSettings_Click(object sender, EventArgs e)
        {
            if (MessageBoxUtil.ShowYesNoDialog("設定を初期化します。この操作は元に戻すことができません。本当によろしいですか？") != DialogResult.Yes)
            {
                return;
            }

            Properties.Settings.Default.Reset();
            // Reset returns the flag to its default value, so it is set back to true; otherwise
            // the next start would run Upgrade in Program.Main and could copy back the previous
            // version's values. Save then writes the reset at once.
            Properties.Settings.Default.Upgraded = true;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで書き換えないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonClearRecentFiles = new System.Windows.Forms.Button();
            this.buttonResetSettings = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.intUpDown3 = new StarPrism.IntUpDown();
            this.intUpDown2 = new StarPrism.IntUpDown();
            this.intUpDown1 = new StarPrism.IntUpDown();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.intUpDown3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.intUpDown2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.intUpDown1)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(120, 190);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(80, 24);
            this.buttonOK.TabIndex = 9;
            this.buttonOK.Text = "OK";
            this.toolTip.SetToolTip(this.buttonOK, "編集内容を反映し、ウィンドウを閉じます。");
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(208, 190);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(80, 24);
            this.buttonCancel.TabIndex = 10;
            this.buttonCancel.Text = "キャンセル";
            this.toolTip.SetToolTip(this.buttonCancel, "編集内容を反映せず、ウィンドウを閉じます。");
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonClearRecentFiles
            // 
            this.buttonClearRecentFiles.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClearRecentFiles.Location = new System.Drawing.Point(8, 120);
            this.buttonClearRecentFiles.Name = "buttonClearRecentFiles";
            this.buttonClearRecentFiles.Size = new System.Drawing.Size(282, 23);
            this.buttonClearRecentFiles.TabIndex = 7;
            this.buttonClearRecentFiles.Text = "ファイル履歴を消去する";
            this.toolTip.SetToolTip(this.buttonClearRecentFiles, "最近使ったファイルの履歴を消去します。");
            this.buttonClearRecentFiles.UseVisualStyleBackColor = true;
            this.buttonClearRecentFiles.Click += new System.EventHandler(this.buttonClearRecentFiles_Click);
            // 
            // buttonResetSettings
            // 
            this.buttonResetSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonResetSettings.Location = new System.Drawing.Point(8, 152);
            this.buttonResetSettings.Name = "buttonResetSettings";
            this.buttonResetSettings.Size = new System.Drawing.Size(282, 23);
            this.buttonResetSettings.TabIndex = 8;
            this.buttonResetSettings.Text = "設定を初期化する";
            this.toolTip.SetToolTip(this.buttonResetSettings, "すべての設定を初期化します。");
            this.buttonResetSettings.UseVisualStyleBackColor = true;
            this.buttonResetSettings.Click += new System.EventHandler(this.buttonResetSettings_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 88);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(138, 12);
            this.label1.TabIndex = 5;
            this.label1.Text = "最近使ったファイルの最大数";
            this.toolTip.SetToolTip(this.label1, "最近使ったファイルを記憶する最大数を指定します。");
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(16, 8);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(102, 12);
            this.label2.TabIndex = 0;
            this.label2.Text = "プレビュー画像サイズ";
            this.toolTip.SetToolTip(this.label2, "プレビュー画像の画素数を指定します。\r\nプレビュー画像において、縦、横いずれか長いほうの辺の画素数がここで指定した値になります。" +
                    "\r\n短いほうの辺の画素数は元画像とプレビュー画像の縦横比を一定にするように計算されます。");
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(16, 32);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(91, 12);
            this.label3.TabIndex = 2;
            this.label3.Text = "色相フィルタサイズ";
            this.toolTip.SetToolTip(this.label3, "色相を平均化するためのフィルタ処理において、フィルタリング対象となる領域の大きさを指定します。" +
                    "\r\n0にするとフィルタリングが行われません。" +
                    "\r\nプレビュー画像においては、フィルタ処理は使用されません。");
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Checked = global::StarPrism.Properties.Settings.Default.FixAxisAngle;
            this.checkBox1.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::StarPrism.Properties.Settings.Default, "FixAxisAngle", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBox1.Location = new System.Drawing.Point(8, 56);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(167, 16);
            this.checkBox1.TabIndex = 4;
            this.checkBox1.Text = "光学軸の角度を一定値にする";
            this.toolTip.SetToolTip(this.checkBox1, "チェックをオンにすると、画素の光学軸の角度が常に0になります。\r\nチェックをオフにすると、画" +
                    "素の色相が光学軸の角度となります。\r\n（画像中に無彩色が多い場合、色相が不安定となり生成画像におけるノイズの原因となる" +
                    "ことがあります。）");
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // intUpDown3
            // 
            this.intUpDown3.DataBindings.Add(new System.Windows.Forms.Binding("Value", global::StarPrism.Properties.Settings.Default, "HueFilterRadius", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.intUpDown3.Location = new System.Drawing.Point(168, 32);
            this.intUpDown3.Maximum = 1024;
            this.intUpDown3.Name = "intUpDown3";
            this.intUpDown3.Size = new System.Drawing.Size(120, 19);
            this.intUpDown3.TabIndex = 3;
            this.intUpDown3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.intUpDown3.Value = global::StarPrism.Properties.Settings.Default.HueFilterRadius;
            // 
            // intUpDown2
            // 
            this.intUpDown2.DataBindings.Add(new System.Windows.Forms.Binding("Value", global::StarPrism.Properties.Settings.Default, "PreviewSize", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.intUpDown2.Location = new System.Drawing.Point(168, 8);
            this.intUpDown2.Maximum = 1024;
            this.intUpDown2.Name = "intUpDown2";
            this.intUpDown2.Size = new System.Drawing.Size(120, 19);
            this.intUpDown2.TabIndex = 1;
            this.intUpDown2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.intUpDown2.Value = global::StarPrism.Properties.Settings.Default.PreviewSize;
            // 
            // intUpDown1
            // 
            this.intUpDown1.DataBindings.Add(new System.Windows.Forms.Binding("Value", global::StarPrism.Properties.Settings.Default, "RecentPathCountMax", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.intUpDown1.Location = new System.Drawing.Point(168, 88);
            this.intUpDown1.Name = "intUpDown1";
            this.intUpDown1.Size = new System.Drawing.Size(120, 19);
            this.intUpDown1.TabIndex = 6;
            this.intUpDown1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.intUpDown1.Value = global::StarPrism.Properties.Settings.Default.RecentPathCountMax;
            // 
            // FormOption
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(294, 225);
            this.Controls.Add(this.checkBox1);
            this.Controls.Add(this.intUpDown3);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.intUpDown2);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.intUpDown1);
            this.Controls.Add(this.buttonResetSettings);
            this.Controls.Add(this.buttonClearRecentFiles);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "FormOption";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "オプション";
            ((System.ComponentModel.ISupportInitialize)(this.intUpDown3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.intUpDown2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.intUpDown1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
