/*
 * Runs the main window: it opens an image, shows a scaled preview converted with the parameters on
 * the left panel, and saves a full-size conversion from a BackgroundWorker. Opening an image
 * replaces the full-size bitmap, its scaled copy and the converter used for saving, then rebuilds
 * the recent-files menu and the preview. Any change to a parameter or an option builds a fresh
 * converter for the preview only. Saving copies the panel's parameters into the kept converter on
 * the UI thread before the worker starts. The worker then reads only that converter and the opened
 * bitmap, so the menus that could replace either are disabled until it completes.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using StarPrism.Properties;

namespace StarPrism
{
    /// <summary>
    /// Main window: opens an image, previews it through the plate with the parameters entered
    /// here, and converts it at full size on a background thread when it is saved.
    /// </summary>
    public class FormMain : Form
    {
        // Indexed by ImageConverterEventArgs.EState.
        private static readonly string[] StateTexts = { "フィルタを準備しています", "フィルタ処理しています", "変換しています" };

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem menuItemFile;
        private System.Windows.Forms.ToolStripMenuItem menuItemOpen;
        private System.Windows.Forms.ToolStripMenuItem menuItemSaveAs;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem menuItemRecentFiles;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem menuItemExit;
        private System.Windows.Forms.ToolStripMenuItem menuItemTools;
        private System.Windows.Forms.ToolStripMenuItem menuItemOption;
        private System.Windows.Forms.ToolStripMenuItem menuItemHelp;
        private System.Windows.Forms.ToolStripMenuItem menuItemAbout;
        private System.Windows.Forms.Panel panelParameters;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown numericPolarizerAngle;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown numericAnalyzerAngle;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown numericDiffReflactiveIndex;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown numericMinThickness;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown numericMaxThickness;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Panel panelPreview;
        private System.Windows.Forms.PictureBox pictureBoxPreview;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel statusLabel;
        private System.Windows.Forms.ToolStripProgressBar progressBar;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.ComponentModel.BackgroundWorker backgroundWorker;

        /// <summary>
        /// Full-size opened image, owned by this form and disposed only when another image opens
        /// successfully.
        /// </summary>
        private Bitmap m_source;
        /// <summary>
        /// Copy of m_source scaled to PreviewSize; the preview converts this instead of the full
        /// image.
        /// </summary>
        private Bitmap m_previewSource;
        // One instance per opened image, so that its hue filter cache serves every save of it.
        private ImageConverter m_converter;

        public FormMain()
        {
            InitializeComponent();

            // A fresh converter is used only for its default parameters. Radians become degrees
            // and metres become micrometres, so a default of π/4 shows as 45. Each assignment
            // raises ValueChanged, but UpdatePreview returns at once because no image is open yet.
            ImageConverter defaults = new ImageConverter();
            numericPolarizerAngle.Value = (decimal)(defaults.PolarizerAngle * 180.0 / Math.PI);
            numericAnalyzerAngle.Value = (decimal)(defaults.AnalyzerAngle * 180.0 / Math.PI);
            numericDiffReflactiveIndex.Value = (decimal)defaults.DiffReflactiveIndex;
            numericMinThickness.Value = (decimal)(defaults.MinThickness * 1e6);
            numericMaxThickness.Value = (decimal)(defaults.MaxThickness * 1e6);
            // A null newest only reloads the stored list into the menu.
            UpdateRecentPaths(null);
        }

        /// <summary>
        /// Shows an error and leaves the window as it was when the file can't be read.
        /// </summary>
        internal void OpenImage(string path)
        {
            Bitmap source;
            try
            {
                // The pixels are copied into a new Bitmap inside the using block so that the file
                // is released once it has been read.
                using (Image image = Image.FromFile(path))
                {
                    source = new Bitmap(image);
                }
            }
            catch (Exception e)
            {
                MessageBoxUtil.ShowErrorDialog("画像を開けませんでした。\r\n" + path + "\r\n" + e.Message);
                return;
            }

            // Nothing is changed until the file has been read, so a failed open keeps the old
            // image, preview and recent list.
            if (m_source != null)
            {
                m_source.Dispose();
            }
            m_source = source;
            // A new converter drops the hue filter cache kept for the previous image.
            m_converter = new ImageConverter();
            m_converter.Converting += converter_Converting;
            menuItemSaveAs.Enabled = true;
            UpdateRecentPaths(path);
            UpdatePreviewSource();
        }

        /// <summary>
        /// Converts the opened image at full size on the background thread and writes it to path.
        /// </summary>
        internal void SaveImage(string path)
        {
            // Copied here on the UI thread, because DoWork reads m_converter and must not touch
            // the controls.
            SetParameters(m_converter);
            m_converter.HueFilterRadius = Settings.Default.HueFilterRadius;
            SetBusy(true);
            backgroundWorker.RunWorkerAsync(path);
        }

        private void SetParameters(ImageConverter converter)
        {
            converter.PolarizerAngle = (double)numericPolarizerAngle.Value * Math.PI / 180.0;
            converter.AnalyzerAngle = (double)numericAnalyzerAngle.Value * Math.PI / 180.0;
            converter.DiffReflactiveIndex = (double)numericDiffReflactiveIndex.Value;
            converter.MinThickness = (double)numericMinThickness.Value * 1e-6;
            converter.MaxThickness = (double)numericMaxThickness.Value * 1e-6;
            converter.FixAxisAngle = Settings.Default.FixAxisAngle;
        }

        /// <summary>
        /// Puts newest (if any) at the top of the recent paths, keeps at most RecentPathCountMax
        /// of them and rebuilds the menu.
        /// </summary>
        private void UpdateRecentPaths(string newest)
        {
            StringCollection paths = new StringCollection();
            if (newest != null)
            {
                paths.Add(newest);
            }
            // Comparison is an exact, case-sensitive string match. Reopening a listed path
            // therefore moves it to the top instead of adding it twice: with [b, a] and newest a
            // the list becomes [a, b].
            foreach (string path in Settings.Default.RecentPaths)
            {
                if (path != newest)
                {
                    paths.Add(path);
                }
            }
            // Also trims when the options have lowered the maximum. With [c, a, b] and a maximum
            // of 2, b is dropped.
            while (paths.Count > Settings.Default.RecentPathCountMax)
            {
                paths.RemoveAt(paths.Count - 1);
            }
            // Assigned rather than changed in place: Mono saves a collection that still holds its
            // default as empty.
            Settings.Default.RecentPaths = paths;

            menuItemRecentFiles.DropDownItems.Clear();
            foreach (string path in paths)
            {
                ToolStripItem item = menuItemRecentFiles.DropDownItems.Add(path, null, menuItemRecentFile_Click);
                // The click handler reads the path from Tag.
                item.Tag = path;
            }
            if (paths.Count == 0)
            {
                // A disabled placeholder keeps the submenu from being empty.
                menuItemRecentFiles.DropDownItems.Add("（なし）").Enabled = false;
            }
        }

        /// <summary>
        /// Scales the opened image so that its longer side is PreviewSize pixels.
        /// </summary>
        private void UpdatePreviewSource()
        {
            if (m_source == null)
            {
                return;
            }
            // Example: an 80×60 image with PreviewSize 40 gives scale 0.5 and a 40×30 preview.
            // Adding 0.5 rounds to nearest, and Math.Max keeps a very thin side at one pixel
            // (1000×1 gives 40×1).
            double scale = (double)Settings.Default.PreviewSize / Math.Max(m_source.Width, m_source.Height);
            int width = Math.Max(1, (int)(m_source.Width * scale + 0.5));
            int height = Math.Max(1, (int)(m_source.Height * scale + 0.5));
            Bitmap previewSource = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(previewSource))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(m_source, 0, 0, width, height);
            }
            // The old copy is disposed only after the new one is drawn, so m_previewSource never
            // refers to a disposed bitmap.
            if (m_previewSource != null)
            {
                m_previewSource.Dispose();
            }
            m_previewSource = previewSource;
            UpdatePreview();
        }

        /// <summary>
        /// The preview never uses the hue filter.
        /// </summary>
        private void UpdatePreview()
        {
            if (m_previewSource == null)
            {
                return;
            }
            // A throwaway converter, so that editing parameters never changes m_converter or its
            // cache while a save may be using it.
            ImageConverter converter = new ImageConverter();
            SetParameters(converter);
            converter.HueFilterRadius = 0;
            Image oldPreview = pictureBoxPreview.Image;
            pictureBoxPreview.Image = converter.Convert(m_previewSource);
            // Disposed after the PictureBox holds the new image, so the box never paints a
            // disposed bitmap.
            if (oldPreview != null)
            {
                oldPreview.Dispose();
            }
        }

        /// <summary>
        /// While a conversion runs, the jobs that read the opened image or the settings wait.
        /// </summary>
        private void SetBusy(bool busy)
        {
            // Open, recent files and options could replace m_source or m_converter mid-run. The
            // parameter boxes stay enabled because they only feed the preview's own converter.
            menuItemOpen.Enabled = !busy;
            menuItemSaveAs.Enabled = !busy;
            menuItemRecentFiles.Enabled = !busy;
            menuItemOption.Enabled = !busy;
            buttonCancel.Enabled = busy;
            // The progress bar and status text are cleared both when a run starts and when it
            // ends.
            progressBar.Value = 0;
            statusLabel.Text = "";
        }

        private void menuItemOpen_Click(object sender, EventArgs e)
        {
            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                OpenImage(openFileDialog.FileName);
            }
        }

        private void menuItemRecentFile_Click(object sender, EventArgs e)
        {
            OpenImage((string)((ToolStripItem)sender).Tag);
        }

        private void menuItemSaveAs_Click(object sender, EventArgs e)
        {
            if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                SaveImage(saveFileDialog.FileName);
            }
        }

        private void menuItemExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void menuItemOption_Click(object sender, EventArgs e)
        {
            using (FormOption form = new FormOption())
            {
                form.ShowDialog(this);
            }
            // The options may have changed the recent count, the preview size or the axis setting,
            // so the menu and the preview are both rebuilt.
            UpdateRecentPaths(null);
            UpdatePreviewSource();
        }

        private void menuItemAbout_Click(object sender, EventArgs e)
        {
            MessageBoxUtil.ShowAboutDialog();
        }

        private void parameter_ValueChanged(object sender, EventArgs e)
        {
            UpdatePreview();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            m_converter.CancelAsync();
        }

        private void converter_Converting(object sender, ImageConverterEventArgs e)
        {
            // Raised on the worker thread during Convert. ReportProgress hands the arguments to
            // ProgressChanged on the UI thread. Only m_converter has this handler, so preview
            // conversions report nothing.
            backgroundWorker.ReportProgress(0, e);
        }

        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            string path = (string)e.Argument;
            // The extension is matched case-insensitively, so "OUT.JPEG" saves as JPEG. Any other
            // extension is written as PNG.
            string extension = Path.GetExtension(path).ToLowerInvariant();
            ImageFormat format =
                (extension == ".jpg" || extension == ".jpeg") ? ImageFormat.Jpeg :
                (extension == ".bmp") ? ImageFormat.Bmp :
                ImageFormat.Png;
            // An exception from Convert or Save ends the worker, and BackgroundWorker passes it to
            // RunWorkerCompleted as e.Error.
            using (Bitmap dest = m_converter.Convert(m_source))
            {
                dest.Save(path, format);
            }
        }

        private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            ImageConverterEventArgs args = (ImageConverterEventArgs)e.UserState;
            progressBar.Maximum = args.MaxProgress;
            // Example: with MaxProgress 10, a CurrentProgress of 9 fills the bar.
            progressBar.Value = args.CurrentProgress + 1;
            // The cast relies on the order of the state values matching StateTexts.
            statusLabel.Text = StateTexts[(int)args.State];
        }

        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs first so the window is usable again even when the save failed.
            SetBusy(false);
            if (e.Error != null)
            {
                MessageBoxUtil.ShowErrorDialog(e.Error.Message);
                return;
            }
            statusLabel.Text = "保存しました。";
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
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.menuItemFile = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemRecentFiles = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemExit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemTools = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemOption = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.panelParameters = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.numericPolarizerAngle = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.numericAnalyzerAngle = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.numericDiffReflactiveIndex = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.numericMinThickness = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.numericMaxThickness = new System.Windows.Forms.NumericUpDown();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.panelPreview = new System.Windows.Forms.Panel();
            this.pictureBoxPreview = new System.Windows.Forms.PictureBox();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.progressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.menuStrip.SuspendLayout();
            this.panelParameters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericPolarizerAngle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericAnalyzerAngle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericDiffReflactiveIndex)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericMinThickness)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericMaxThickness)).BeginInit();
            this.panelPreview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPreview)).BeginInit();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemFile,
            this.menuItemTools,
            this.menuItemHelp});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(640, 24);
            this.menuStrip.TabIndex = 0;
            // 
            // menuItemFile
            // 
            this.menuItemFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemOpen,
            this.menuItemSaveAs,
            this.toolStripSeparator1,
            this.menuItemRecentFiles,
            this.toolStripSeparator2,
            this.menuItemExit});
            this.menuItemFile.Name = "menuItemFile";
            this.menuItemFile.Text = "ファイル(&F)";
            // 
            // menuItemOpen
            // 
            this.menuItemOpen.Name = "menuItemOpen";
            this.menuItemOpen.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.menuItemOpen.Text = "開く(&O)...";
            this.menuItemOpen.Click += new System.EventHandler(this.menuItemOpen_Click);
            // 
            // menuItemSaveAs
            // 
            this.menuItemSaveAs.Enabled = false;
            this.menuItemSaveAs.Name = "menuItemSaveAs";
            this.menuItemSaveAs.Text = "名前を付けて保存(&A)...";
            this.menuItemSaveAs.Click += new System.EventHandler(this.menuItemSaveAs_Click);
            // 
            // menuItemRecentFiles
            // 
            this.menuItemRecentFiles.Name = "menuItemRecentFiles";
            this.menuItemRecentFiles.Text = "最近使ったファイル(&R)";
            // 
            // menuItemExit
            // 
            this.menuItemExit.Name = "menuItemExit";
            this.menuItemExit.Text = "終了(&X)";
            this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
            // 
            // menuItemTools
            // 
            this.menuItemTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemOption});
            this.menuItemTools.Name = "menuItemTools";
            this.menuItemTools.Text = "ツール(&T)";
            // 
            // menuItemOption
            // 
            this.menuItemOption.Name = "menuItemOption";
            this.menuItemOption.Text = "オプション(&O)...";
            this.menuItemOption.Click += new System.EventHandler(this.menuItemOption_Click);
            // 
            // menuItemHelp
            // 
            this.menuItemHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemAbout});
            this.menuItemHelp.Name = "menuItemHelp";
            this.menuItemHelp.Text = "ヘルプ(&H)";
            // 
            // menuItemAbout
            // 
            this.menuItemAbout.Name = "menuItemAbout";
            this.menuItemAbout.Text = "バージョン情報(&A)...";
            this.menuItemAbout.Click += new System.EventHandler(this.menuItemAbout_Click);
            // 
            // panelParameters
            // 
            this.panelParameters.Controls.Add(this.label1);
            this.panelParameters.Controls.Add(this.numericPolarizerAngle);
            this.panelParameters.Controls.Add(this.label2);
            this.panelParameters.Controls.Add(this.numericAnalyzerAngle);
            this.panelParameters.Controls.Add(this.label3);
            this.panelParameters.Controls.Add(this.numericDiffReflactiveIndex);
            this.panelParameters.Controls.Add(this.label4);
            this.panelParameters.Controls.Add(this.numericMinThickness);
            this.panelParameters.Controls.Add(this.label5);
            this.panelParameters.Controls.Add(this.numericMaxThickness);
            this.panelParameters.Controls.Add(this.buttonCancel);
            this.panelParameters.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelParameters.Location = new System.Drawing.Point(0, 24);
            this.panelParameters.Name = "panelParameters";
            this.panelParameters.Size = new System.Drawing.Size(176, 394);
            this.panelParameters.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Text = "偏光子の角度 (度)";
            // 
            // numericPolarizerAngle
            // 
            this.numericPolarizerAngle.DecimalPlaces = 1;
            this.numericPolarizerAngle.Location = new System.Drawing.Point(8, 24);
            this.numericPolarizerAngle.Maximum = new decimal(new int[] {
            180,
            0,
            0,
            0});
            this.numericPolarizerAngle.Minimum = new decimal(new int[] {
            180,
            0,
            0,
            -2147483648});
            this.numericPolarizerAngle.Name = "numericPolarizerAngle";
            this.numericPolarizerAngle.Size = new System.Drawing.Size(160, 19);
            this.numericPolarizerAngle.TabIndex = 0;
            this.numericPolarizerAngle.ValueChanged += new System.EventHandler(this.parameter_ValueChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 48);
            this.label2.Name = "label2";
            this.label2.Text = "検光子の角度 (度)";
            // 
            // numericAnalyzerAngle
            // 
            this.numericAnalyzerAngle.DecimalPlaces = 1;
            this.numericAnalyzerAngle.Location = new System.Drawing.Point(8, 64);
            this.numericAnalyzerAngle.Maximum = new decimal(new int[] {
            180,
            0,
            0,
            0});
            this.numericAnalyzerAngle.Minimum = new decimal(new int[] {
            180,
            0,
            0,
            -2147483648});
            this.numericAnalyzerAngle.Name = "numericAnalyzerAngle";
            this.numericAnalyzerAngle.Size = new System.Drawing.Size(160, 19);
            this.numericAnalyzerAngle.TabIndex = 1;
            this.numericAnalyzerAngle.ValueChanged += new System.EventHandler(this.parameter_ValueChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(8, 88);
            this.label3.Name = "label3";
            this.label3.Text = "屈折率の差";
            // 
            // numericDiffReflactiveIndex
            // 
            this.numericDiffReflactiveIndex.DecimalPlaces = 3;
            this.numericDiffReflactiveIndex.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.numericDiffReflactiveIndex.Location = new System.Drawing.Point(8, 104);
            this.numericDiffReflactiveIndex.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericDiffReflactiveIndex.Name = "numericDiffReflactiveIndex";
            this.numericDiffReflactiveIndex.Size = new System.Drawing.Size(160, 19);
            this.numericDiffReflactiveIndex.TabIndex = 2;
            this.numericDiffReflactiveIndex.ValueChanged += new System.EventHandler(this.parameter_ValueChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(8, 128);
            this.label4.Name = "label4";
            this.label4.Text = "最小の厚さ (µm)";
            // 
            // numericMinThickness
            // 
            this.numericMinThickness.DecimalPlaces = 2;
            this.numericMinThickness.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.numericMinThickness.Location = new System.Drawing.Point(8, 144);
            this.numericMinThickness.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numericMinThickness.Name = "numericMinThickness";
            this.numericMinThickness.Size = new System.Drawing.Size(160, 19);
            this.numericMinThickness.TabIndex = 3;
            this.numericMinThickness.ValueChanged += new System.EventHandler(this.parameter_ValueChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(8, 168);
            this.label5.Name = "label5";
            this.label5.Text = "最大の厚さ (µm)";
            // 
            // numericMaxThickness
            // 
            this.numericMaxThickness.DecimalPlaces = 2;
            this.numericMaxThickness.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.numericMaxThickness.Location = new System.Drawing.Point(8, 184);
            this.numericMaxThickness.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numericMaxThickness.Name = "numericMaxThickness";
            this.numericMaxThickness.Size = new System.Drawing.Size(160, 19);
            this.numericMaxThickness.TabIndex = 4;
            this.numericMaxThickness.ValueChanged += new System.EventHandler(this.parameter_ValueChanged);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Enabled = false;
            this.buttonCancel.Location = new System.Drawing.Point(8, 216);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(160, 24);
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Text = "中断";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // panelPreview
            // 
            this.panelPreview.AutoScroll = true;
            this.panelPreview.Controls.Add(this.pictureBoxPreview);
            this.panelPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelPreview.Location = new System.Drawing.Point(176, 24);
            this.panelPreview.Name = "panelPreview";
            this.panelPreview.Size = new System.Drawing.Size(464, 394);
            this.panelPreview.TabIndex = 2;
            // 
            // pictureBoxPreview
            // 
            this.pictureBoxPreview.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxPreview.Name = "pictureBoxPreview";
            this.pictureBoxPreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxPreview.TabStop = false;
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel,
            this.progressBar});
            this.statusStrip.Location = new System.Drawing.Point(0, 418);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(640, 22);
            this.statusStrip.TabIndex = 3;
            // 
            // statusLabel
            // 
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Spring = true;
            this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // progressBar
            // 
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(160, 16);
            // 
            // openFileDialog
            // 
            this.openFileDialog.Filter = "画像ファイル (*.png;*.jpg;*.jpeg;*.bmp;*.gif)|*.png;*.jpg;*.jpeg;*.bmp;*.gif|すべてのファイル (*.*)|*.*";
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.Filter = "PNG (*.png)|*.png|JPEG (*.jpg)|*.jpg;*.jpeg|ビットマップ (*.bmp)|*.bmp";
            // 
            // backgroundWorker
            // 
            this.backgroundWorker.WorkerReportsProgress = true;
            this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_DoWork);
            this.backgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker_ProgressChanged);
            this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(640, 440);
            this.Controls.Add(this.panelPreview);
            this.Controls.Add(this.panelParameters);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.menuStrip);
            this.MainMenuStrip = this.menuStrip;
            this.Name = "FormMain";
            this.Text = "StarPrism";
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.panelParameters.ResumeLayout(false);
            this.panelParameters.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericPolarizerAngle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericAnalyzerAngle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericDiffReflactiveIndex)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericMinThickness)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericMaxThickness)).EndInit();
            this.panelPreview.ResumeLayout(false);
            this.panelPreview.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPreview)).EndInit();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
