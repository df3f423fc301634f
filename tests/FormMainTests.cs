/*
 * Tests the main window end to end: preview scaling and conversion, the recent-files list and its
 * persistence, the option dialog's effects, the about box, saving in each format, and the progress
 * stages with cancel. Each test gets its own temporary folder and settings reset to defaults, with
 * a small preview size and a hue filter radius of 2. Modal dialogs block the thread that opens
 * them. WhenShown therefore registers the answer beforehand, and a UI timer delivers it from
 * inside the dialog's modal loop. SaveAndWait pumps messages until the background save ends.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using StarPrism.Properties;
using Xunit;

namespace StarPrism.Tests
{
    /// <summary>
    /// Drives the main window as a user would, on the display that DISPLAY names; dialogs are
    /// answered from a timer that ticks inside their modal loop.
    /// </summary>
    public class FormMainTests : IDisposable
    {
        /// <summary>
        /// A random folder per test instance, deleted with everything in it by Dispose.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly FormMain form;

        public FormMainTests()
        {
            Directory.CreateDirectory(folder);
            // Each test starts as the program does from an empty settings folder, where every
            // setting still holds its default (under Mono the store is $XDG_DATA_HOME).
            string store = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            // Deletes this test assembly's stored settings, searched recursively under local
            // application data, so that Reload falls back to defaults.
            foreach (string directory in Directory.GetDirectories(store, "StarPrism.Tests*", SearchOption.AllDirectories))
            {
                Directory.Delete(directory, true);
            }
            Settings.Default.Reload();
            // These are set in memory only; a test saves them explicitly when it checks
            // persistence.
            Settings.Default.PreviewSize = 40;
            Settings.Default.HueFilterRadius = 2;
            form = new FormMain();
            form.Show();
        }

        public void Dispose()
        {
            form.Dispose();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void PreviewIsTheImageScaledToThePreviewSizeAndConvertedWithTheWindowsParameters()
        {
            Settings.Default.FixAxisAngle = true;
            Numeric("numericPolarizerAngle").Value = 45;
            Numeric("numericAnalyzerAngle").Value = -45;
            // With a preview size of 40, the 80×60 image scales by 0.5 to 40×30. Because it is
            // uniformly lime, its centre pixel equals a single converted lime pixel.
            form.OpenImage(ImageFile("lime.png", 80, 60, (x, y) => Color.Lime));
            Assert.Equal(new Size(40, 30), Preview().Size);
            int thick = Preview().GetPixel(20, 15).ToArgb();

            // Setting Value raises ValueChanged, which rebuilds the preview immediately.
            Numeric("numericMaxThickness").Value = 3;
            int thin = Preview().GetPixel(20, 15).ToArgb();

            // This expects the window to start with a maximum thickness of 10 µm.
            Assert.Equal(Converted(Color.Lime, 10e-6), thick);
            Assert.Equal(Converted(Color.Lime, 3e-6), thin);
            Assert.NotEqual(thick, thin);
        }

        [Fact]
        public void RecentFilesKeepTheNewestFirstUpToTheMaximumSurviveARestartAndOpenWhenPicked()
        {
            Settings.Default.RecentPathCountMax = 2;
            string a = ImageFile("a.png", 4, 3, (x, y) => Color.Red);
            string b = ImageFile("b.png", 4, 3, (x, y) => Color.Lime);
            string c = ImageFile("c.png", 4, 3, (x, y) => Color.Blue);
            form.OpenImage(a);
            form.OpenImage(b);
            form.OpenImage(a);
            // Trace with a maximum of 2: [a], then [b, a], then [a, b], then [c, a], with b
            // dropped.
            form.OpenImage(c);
            Assert.Equal(new[] { c, a }, RecentMenu().Select(item => item.Text));
            Settings.Default.Save();
            // A new Settings instance reads the saved store, proving that the list survives a
            // restart.
            Assert.Equal(new[] { c, a }, new Settings().RecentPaths.Cast<string>());

            RecentMenu()[1].PerformClick();
            Assert.Equal(new[] { a, c }, RecentMenu().Select(item => item.Text));

            // A recent file that is gone shows an error and changes nothing.
            Image preview = Preview();
            File.Delete(c);
            string caption = null;
            // Registered before the click because the error box blocks until answered.
            WhenShown(box => { caption = box.Text; Press(box, "OK"); });
            RecentMenu()[1].PerformClick();
            Assert.Equal("エラー", caption);
            // Same instance: a failed open must not rebuild the preview.
            Assert.Same(preview, Preview());
            Assert.Equal(new[] { a, c }, RecentMenu().Select(item => item.Text));
        }

        [Fact]
        public void OptionsReachTheSettingsAndTheWindowAndItsButtonsAskFirst()
        {
            string a = ImageFile("a.png", 80, 60, (x, y) => Color.Red);
            string b = ImageFile("b.png", 80, 60, (x, y) => Color.Blue);
            form.OpenImage(a);
            form.OpenImage(b);
            // The assertions below show these two boxes reaching the preview size (20) and the
            // recent count (1).
            WhenShown(dialog =>
            {
                ((IntUpDown)dialog.Controls["intUpDown2"]).Value = 20;
                ((IntUpDown)dialog.Controls["intUpDown1"]).Value = 1;
                Press(dialog, "OK");
            });
            MenuItem("menuItemOption").PerformClick();
            Assert.Equal(20, Preview().Width);
            Assert.Equal(new[] { b }, RecentMenu().Select(item => item.Text));
            Settings.Default.Save();
            Assert.Equal(20, new Settings().PreviewSize);

            int countAfterNo = -1;
            WhenShown(dialog =>
            {
                // Nested: registered inside the dialog's handler, then answered from inside the
                // message box's own modal loop. "No" keeps the single entry; "Yes" clears it.
                WhenShown(box => Press(box, "No"));
                Press(dialog, "ファイル履歴を消去する");
                countAfterNo = Settings.Default.RecentPaths.Count;
                WhenShown(box => Press(box, "Yes"));
                Press(dialog, "ファイル履歴を消去する");
                Press(dialog, "キャンセル");
            });
            MenuItem("menuItemOption").PerformClick();
            Assert.Equal(1, countAfterNo);
            // The history stays cleared even though the dialog was then cancelled.
            Assert.Equal(new[] { "（なし）" }, RecentMenu().Select(item => item.Text));

            WhenShown(dialog =>
            {
                WhenShown(box => Press(box, "Yes"));
                Press(dialog, "設定を初期化する");
                Press(dialog, "OK");
            });
            MenuItem("menuItemOption").PerformClick();
            // Resetting restores the default preview size, and the reset is also saved.
            Assert.Equal(256, Preview().Width);
            Assert.Equal(256, new Settings().PreviewSize);
            Assert.True(new Settings().Upgraded);
        }

        [Fact]
        public void AboutShowsTheVersionDialog()
        {
            string caption = null;
            WhenShown(box => { caption = box.Text; Press(box, "OK"); });
            MenuItem("menuItemAbout").PerformClick();
            Assert.Equal("バージョン情報", caption);
        }

        [Fact]
        public void SaveWritesTheFullSizeConversionWithTheFilterInTheFormatOfItsExtension()
        {
            Random random = new Random(1);
            // A seeded generator, filled in row order, makes the noise image the same on every
            // run.
            string source = ImageFile("noise.png", 12, 9, (x, y) => Color.FromArgb(random.Next(256), random.Next(256), random.Next(256)));
            Assert.False(MenuItem("menuItemSaveAs").Enabled);
            form.OpenImage(source);
            Assert.True(MenuItem("menuItemSaveAs").Enabled);
            SaveAndWait(Path.Combine(folder, "out.png"));
            SaveAndWait(Path.Combine(folder, "out.bmp"));

            // The window's default parameters are expected to match a new converter's, with the
            // radius of 2 set in the constructor.
            using (Bitmap original = new Bitmap(source))
            using (Bitmap expected = new ImageConverter { HueFilterRadius = 2 }.Convert(original))
            using (Bitmap saved = new Bitmap(Path.Combine(folder, "out.png")))
            using (Image bmp = System.Drawing.Image.FromFile(Path.Combine(folder, "out.bmp")))
            {
                ImageConverterTests.AssertSamePixels(expected, saved);
                Assert.Equal(ImageFormat.Bmp.Guid, bmp.RawFormat.Guid);
            }
        }

        [Fact]
        public void SaveShowsTheStagesInTurnAndACancelWritesNoFileAndLeavesTheWindowReady()
        {
            Random random = new Random(1);
            // A large image keeps the first save running long enough for the cancel click to land
            // during it.
            form.OpenImage(ImageFile("large.png", 1000, 1000, (x, y) => Color.FromArgb(random.Next(256), 128, 0)));
            List<string> stages = new List<string>();
            bool cancel = true;
            ToolStripItem status = ((StatusStrip)Control("statusStrip")).Items["statusLabel"];
            status.TextChanged += (sender, e) =>
            {
                // Only the first word of the status text is kept, and repeats in a row are merged.
                // The empty text set by SetBusy is ignored.
                string stage = status.Text.Split(' ')[0];
                if (stage != "" && (stages.Count == 0 || stages.Last() != stage))
                {
                    stages.Add(stage);
                }
                // Cancels once, as soon as the first stage is seen.
                if (cancel && stages.Count > 0)
                {
                    cancel = false;
                    ((Button)Control("buttonCancel")).PerformClick();
                }
            };
            string caption = null;
            WhenShown(box => { caption = box.Text; Press(box, "OK"); });
            string path = Path.Combine(folder, "out.png");
            SaveAndWait(path);
            // A cancelled save is expected to end through the error dialog and write no file.
            Assert.Equal("エラー", caption);
            Assert.False(File.Exists(path));
            Assert.Equal(new[] { "フィルタを準備しています" }, stages);

            stages.Clear();
            SaveAndWait(path);
            Assert.Equal(new[] { "フィルタを準備しています", "フィルタ処理しています", "変換しています", "保存しました。" }, stages);
            Assert.True(File.Exists(path));

            // The same converter keeps the filter of this image and radius.
            stages.Clear();
            SaveAndWait(Path.Combine(folder, "again.png"));
            // The filter was built on the previous full save, so only the conversion stage runs.
            Assert.Equal(new[] { "変換しています", "保存しました。" }, stages);
        }

        private static int Converted(Color color, double maxThickness)
        {
            // The same angles and axis setting as the preview test, with the other parameters at
            // their defaults.
            ImageConverter converter = new ImageConverter
            {
                PolarizerAngle = 45 * Math.PI / 180.0, AnalyzerAngle = -45 * Math.PI / 180.0, MaxThickness = maxThickness, FixAxisAngle = true
            };
            using (Bitmap pixel = ImageConverterTests.Image(1, color))
            using (Bitmap converted = converter.Convert(pixel))
            {
                return converted.GetPixel(0, 0).ToArgb();
            }
        }

        private string ImageFile(string name, int width, int height, Func<int, int, Color> color)
        {
            string path = Path.Combine(folder, name);
            using (Bitmap image = new Bitmap(width, height))
            {
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        // Filled row by row, so a callback that draws from a Random sees a fixed
                        // order.
                        image.SetPixel(x, y, color(x, y));
                    }
                }
                image.Save(path, ImageFormat.Png);
            }
            return path;
        }

        private void SaveAndWait(string path)
        {
            form.SaveImage(path);
            Stopwatch watch = Stopwatch.StartNew();
            // The cancel button is enabled exactly while a save runs, so it serves as the busy
            // flag.
            while (Control("buttonCancel").Enabled)
            {
                // Fails the test after one minute instead of hanging.
                Assert.True(watch.Elapsed < TimeSpan.FromMinutes(1));
                // Pumps messages so that ProgressChanged and RunWorkerCompleted run on this
                // thread.
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        /// <summary>
        /// Runs act on the next modal form that shows, from a timer ticking inside its modal loop.
        /// </summary>
        private static void WhenShown(Action<Form> act)
        {
            // A snapshot of the forms open now, so that only a dialog opened later is picked.
            Form[] before = Application.OpenForms.Cast<Form>().ToArray();
            // A Windows Forms timer ticks on the UI thread, so it also fires inside a modal
            // dialog's message loop.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && !before.Contains(f));
                if (dialog != null)
                {
                    // Disposed before acting so it fires once. A nested WhenShown in act then
                    // handles the next dialog.
                    timer.Dispose();
                    act(dialog);
                }
            };
            timer.Start();
        }

        private static void Press(Form dialog, string text)
        {
            // Matches the button text exactly; First throws if no button has it.
            dialog.Controls.OfType<Button>().First(button => button.Text == text).PerformClick();
        }

        private Control Control(string name)
        {
            // Searches all nested controls; indexing throws if the name is absent.
            return form.Controls.Find(name, true)[0];
        }

        private NumericUpDown Numeric(string name)
        {
            return (NumericUpDown)Control(name);
        }

        private Bitmap Preview()
        {
            return (Bitmap)((PictureBox)Control("pictureBoxPreview")).Image;
        }

        private ToolStripItem MenuItem(string name)
        {
            // Looks only one level below the top menus, which is where every item these tests use
            // sits.
            return form.MainMenuStrip.Items.Cast<ToolStripMenuItem>()
                .SelectMany(menu => menu.DropDownItems.Cast<ToolStripItem>()).First(item => item.Name == name);
        }

        private ToolStripItem[] RecentMenu()
        {
            return ((ToolStripMenuItem)MenuItem("menuItemRecentFiles")).DropDownItems.Cast<ToolStripItem>().ToArray();
        }
    }
}
