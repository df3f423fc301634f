/*
 * Tests ImageConverter, which colours each pixel as seen through a plate between a polarizer and
 * an analyzer, with hue setting the plate's axis and brightness its thickness. Small bitmaps are
 * built pixel by pixel with Image and compared with AssertSamePixels. One test recomputes the
 * expected channels by the formula and one checks the hue box filter against a pre-averaged image
 * and the fixed-axis switch. One checks cancellation and size mismatch, and one records the
 * Converting events to see which stages run again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Xunit;

namespace StarPrism.Tests
{
    public class ImageConverterTests
    {
        /// <summary>
        /// Red and yellow both have brightness 0.5 but hues 60 degrees apart, so the filter test
        /// changes the axis without changing the thickness.
        /// </summary>
        private static readonly Color Red = Color.FromArgb(255, 0, 0);
        private static readonly Color Yellow = Color.FromArgb(255, 255, 0);

        /// <summary>
        /// A bitmap of the given width whose pixels, row by row, are the given colours.
        /// </summary>
        internal static Bitmap Image(int width, params Color[] pixels)
        {
            // Height is the pixel count divided by the width, so callers pass whole rows; pixel i
            // goes to column i % width and row i / width, so with width 3 pixel 4 lands at (1, 1).
            Bitmap image = new Bitmap(width, pixels.Length / width);
            for (int i = 0; i < pixels.Length; i++)
            {
                image.SetPixel(i % width, i / width, pixels[i]);
            }
            return image;
        }

        internal static void AssertSamePixels(Bitmap expected, Bitmap actual)
        {
            // Compares ARGB integers rather than Color values, so a named colour and an unnamed
            // one with the same channels count as equal.
            Assert.Equal(expected.Size, actual.Size);
            for (int y = 0; y < expected.Height; y++)
            {
                for (int x = 0; x < expected.Width; x++)
                {
                    Assert.Equal(expected.GetPixel(x, y).ToArgb(), actual.GetPixel(x, y).ToArgb());
                }
            }
        }

        [Fact]
        public void ConvertsAPixelByTheFormulaOfThePlateBetweenPolarizerAndAnalyzer()
        {
            ImageConverter converter = new ImageConverter
            {
                PolarizerAngle = 0.3, AnalyzerAngle = 1.2, MinThickness = 1e-6, MaxThickness = 4e-6, HueFilterRadius = 0
            };
            // Lime: hue 120 degrees gives the axis; brightness 0.5 the thickness halfway.
            double theta = 120 * Math.PI / 180, thickness = (1e-6 + 4e-6) / 2;
            // Expected value of one channel for a given wavelength, scaled to 0..255 after the
            // square root; the angles and thickness are the same for every channel, so only the
            // wavelength differs.
            Func<double, int> channel = waveLength => (int)(255 * Math.Sqrt((1
                + Math.Cos(2 * (0.3 - theta)) * Math.Cos(2 * (1.2 - theta))
                + Math.Sin(2 * (0.3 - theta)) * Math.Sin(2 * (1.2 - theta)) * Math.Cos(2 * Math.PI * thickness * 0.5 / waveLength)) / 2));

            using (Bitmap src = Image(1, Color.Lime))
            using (Bitmap dest = converter.Convert(src))
            {
                // Red, green and blue are checked at wavelengths of 565, 530 and 450 nanometres.
                Assert.Equal(Color.FromArgb(channel(5.65e-7), channel(5.30e-7), channel(4.50e-7)).ToArgb(), dest.GetPixel(0, 0).ToArgb());
            }
        }

        [Fact]
        public void AxisFollowsTheBoxAveragedHueWithTheFilterAndIsZeroWhenFixed()
        {
            ImageConverter converter = new ImageConverter { PolarizerAngle = 0.3, AnalyzerAngle = 1.2, HueFilterRadius = 1 };
            // Radius 1 clipped at the edges: red+yellow averages to hue 30, red+2 yellows to 40,
            // yellows to 60; the expected colours have those hues unfiltered, and all brightness 0.5.
            Color hue30 = Color.FromArgb(255, 128, 0), hue40 = Color.FromArgb(255, 171, 0);
            // Two rows of red, yellow, yellow; the 3 by 3 box, cut at the image edge, gives each
            // column the hue that the averaged image holds directly.
            using (Bitmap src = Image(3, Red, Yellow, Yellow, Red, Yellow, Yellow))
            using (Bitmap averaged = Image(3, hue30, hue40, Yellow, hue30, hue40, Yellow))
            using (Bitmap filtered = converter.Convert(src))
            {
                // Radius 0 turns filtering off, so expected is the pre-averaged image converted
                // directly, and unfiltered shows that the filter really changed pixel (0, 0).
                converter.HueFilterRadius = 0;
                using (Bitmap expected = converter.Convert(averaged))
                using (Bitmap unfiltered = converter.Convert(src))
                {
                    AssertSamePixels(expected, filtered);
                    Assert.NotEqual(expected.GetPixel(0, 0), unfiltered.GetPixel(0, 0));

                    // With the axis fixed, red and yellow both come out like unfiltered red, whose
                    // hue of zero already gives that axis, since their brightness and so their
                    // thickness match.
                    converter.FixAxisAngle = true;
                    converter.HueFilterRadius = 1;
                    using (Bitmap fixedAxis = converter.Convert(src))
                    {
                        Assert.Equal(unfiltered.GetPixel(0, 0), fixedAxis.GetPixel(0, 0));
                        Assert.Equal(unfiltered.GetPixel(0, 0), fixedAxis.GetPixel(1, 0));
                    }
                }
            }
        }

        [Fact]
        public void ConvertThrowsOnCancelAndOnImagesOfDifferentSizes()
        {
            ImageConverter converter = new ImageConverter();
            // Cancelling from the first progress event makes Convert throw a plain Exception whose
            // message is compared with a fixed text.
            converter.Converting += (sender, e) => converter.CancelAsync();
            using (Bitmap src = new Bitmap(4, 4))
            using (Bitmap smaller = new Bitmap(3, 4))
            {
                Assert.Equal("中断されました。", Assert.Throws<Exception>(() => converter.Convert(src)).Message);
                Assert.Throws<ArgumentException>(() => converter.Convert(smaller, src));
            }
        }

        [Fact]
        public void ReportsTheStagesRowByRowAndRebuildsTheFilterOnlyForANewImageOrRadius()
        {
            ImageConverter converter = new ImageConverter { HueFilterRadius = 1 };
            List<string> events = new List<string>();
            converter.Converting += (sender, e) => events.Add(e.State + " " + e.CurrentProgress + "/" + e.MaxProgress);
            using (Bitmap src = new Bitmap(3, 2))
            using (Bitmap other = new Bitmap(3, 2))
            {
                // A first run on a new image prepares the filter, filters and converts, each stage
                // reporting rows 0 and 1 of the 2-row bitmap.
                converter.Convert(src).Dispose();
                Assert.Equal(new[] {
                    "PreparingFilter 0/2", "PreparingFilter 1/2", "Filtering 0/2", "Filtering 1/2", "Converting 0/2", "Converting 1/2"
                }, events);

                events.Clear();
                // The same image with the same radius skips the first two stages.
                converter.Convert(src).Dispose();
                Assert.Equal(new[] { "Converting 0/2", "Converting 1/2" }, events);

                events.Clear();
                converter.Convert(other).Dispose();
                converter.HueFilterRadius = 2;
                converter.Convert(other).Dispose();
                // A new image, then a new radius, each rerun all three stages, giving six events
                // apiece.
                Assert.Equal(12, events.Count);
            }
        }
    }
}
