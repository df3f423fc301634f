/*
 * Renders a bitmap as it would look between two polarising filters. Each pixel's brightness picks
 * a layer thickness between MinThickness and MaxThickness, and its hue (or zero under
 * FixAxisAngle) picks an axis angle in whole degrees. For each ChannelInfo, a transmitted
 * intensity scales that channel's colour into the output sum. With a hue filter, hues are first
 * box-averaged through a summed-area table and cached for the same bitmap object and radius.
 * Progress goes out per row through Converting, and CancelAsync makes the per-pixel loops throw.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace StarPrism
{
    public class ImageConverter
    {
        /// <summary>
        /// WaveLength must be in the same unit as MinThickness and MaxThickness, because the phase
        /// term uses their ratio. Color is what the channel adds at full intensity.
        /// </summary>
        public class ChannelInfo
        {
            public double WaveLength { get; set; }
            public Color Color { get; set; }

            public ChannelInfo(double waveLength, Color color)
            {
                WaveLength = waveLength;
                Color = color;
            }
        }

        /// <summary>
        /// Both angles are in radians, because each is combined directly with the axis angle after
        /// that angle is converted from degrees.
        /// </summary>
        public double PolarizerAngle { get; set; }
        public double AnalyzerAngle { get; set; }
        public IList<ChannelInfo> ChannelInfos { get; private set; }
        public double DiffReflactiveIndex { get; set; }
        public double MinThickness { get; set; }
        public double MaxThickness { get; set; }
        public int HueFilterRadius { get; set; }
        public bool CacheHueFilter { get; set; }
        public bool FixAxisAngle { get; set; }

        public event EventHandler<ImageConverterEventArgs> Converting;
        /// <summary>
        /// Cleared at the start of each Convert, so a CancelAsync made before a run begins has no
        /// effect. It is checked once per pixel in the filter and conversion loops.
        /// </summary>
        private bool m_cancelled;

        /// <summary>
        /// Hue cache, stored together with the bitmap reference and radius it was built for. A
        /// bitmap changed in place is still the same object and reuses the old hues unless
        /// CacheHueFilter is false.
        /// </summary>
        private float[] m_filteredHues;
        private Bitmap m_lastFilterTargetImage;
        private int m_lastHueFilterRadius;

        public ImageConverter()
        {
            ChannelInfos = new List<ChannelInfo>();
            ChannelInfos.Add(new ChannelInfo(5.65e-7, Color.Red));
            ChannelInfos.Add(new ChannelInfo(5.30e-7, Color.Lime));
            ChannelInfos.Add(new ChannelInfo(4.50e-7, Color.Blue));
            DiffReflactiveIndex = 0.5;
            MaxThickness = 10e-6;
            HueFilterRadius = 15;
            CacheHueFilter = true;
        }

        public void CancelAsync()
        {
            m_cancelled = true;
        }

        /// <summary>
        /// If filling fails or is cancelled, the new bitmap is disposed before the exception
        /// propagates, so the caller receives a bitmap only after a complete run.
        /// </summary>
        public Bitmap Convert(Bitmap src)
        {
            Bitmap dest = null;
            try
            {
                dest = new Bitmap(src.Width, src.Height);
                Convert(dest, src);
            }
            catch (Exception e)
            {
                if (dest != null)
                {
                    dest.Dispose();
                }
                throw e;
            }

            return dest;
        }

        public void Convert(Bitmap dest, Bitmap src)
        {
            m_cancelled = false;

            if (dest.Width != src.Width || dest.Height != src.Height)
            {
                throw new ArgumentException("入力と出力の画像のサイズが異なります。");
            }

            if (!FixAxisAngle && HueFilterRadius > 0)
            {
                if (!CacheHueFilter
                    || m_filteredHues == null
                    || m_lastFilterTargetImage != src
                    || m_lastHueFilterRadius != HueFilterRadius)
                {
                    // Dropped first so that a cancelled or failed rebuild leaves nothing marked
                    // current. The next call then sees null and rebuilds.
                    m_filteredHues = null;

                    // r + g + b を累積和として格納
                    long[] sumsr = new long[(src.Width + 1) * (src.Height + 1)];
                    long[] sumsg = new long[(src.Width + 1) * (src.Height + 1)];
                    long[] sumsb = new long[(src.Width + 1) * (src.Height + 1)];
                    // 一行目
                    int sumr = 0;
                    int sumg = 0;
                    int sumb = 0;
                    // This first row's sums stay in the table's row 0 and so are added to every row
                    // below; the same offset in each column cancels in the box sums.
                    for (int x = 0; x < src.Width; x++)
                    {
                        Color c = src.GetPixel(x, 0);
                        sumr += c.R;
                        sumg += c.G;
                        sumb += c.B;
                        sumsr[1 + x] = sumr;
                        sumsg[1 + x] = sumg;
                        sumsb[1 + x] = sumb;
                    }
                    // 二行目以降
                    for (int y = 0; y < src.Height; y++)
                    {
                        if (Converting != null)
                        {
                            Converting(this, new ImageConverterEventArgs(y, src.Height, ImageConverterEventArgs.EState.PreparingFilter));
                        }
                        // Table entry (r, c) at r*(Width+1)+c holds the sum of image rows below r
                        // and columns below c, plus the first row's prefix; column 0 stays zero.
                        // Each entry is the entry one table row up plus this row's running sum.
                        int index_pos = (1 + y) * (src.Width + 1) + 1;
                        int index_prev = y * (src.Width + 1) + 1;
                        sumr = sumg = sumb = 0;
                        for (int x = 0; x < src.Width; x++)
                        {
                            if (m_cancelled)
                            {
                                throw new Exception("中断されました。");
                            }
                            Color c = src.GetPixel(x, y);
                            sumr += c.R;
                            sumg += c.G;
                            sumb += c.B;
                            sumsr[index_pos] = sumsr[index_prev] + sumr;
                            sumsg[index_pos] = sumsg[index_prev] + sumg;
                            sumsb[index_pos] = sumsb[index_prev] + sumb;
                            index_pos++;
                            index_prev++;
                        }
                    }
                    // フィルタ処理
                    float[] filteredHues = new float[src.Width * src.Height];
                    for (int y = 0; y < src.Height; y++)
                    {
                        if (Converting != null)
                        {
                            Converting(this, new ImageConverterEventArgs(y, src.Height, ImageConverterEventArgs.EState.Filtering));
                        }
                        // Windows are clipped to the image, so edge pixels average fewer pixels.
                        // Example: radius 15, x 3 and width 100 give columns 0 to 18, which is 19
                        // wide.
                        int y1 = Math.Max(0, y - HueFilterRadius);
                        int y2 = Math.Min(src.Height, y + HueFilterRadius + 1);
                        for (int x = 0; x < src.Width; x++)
                        {
                            if (m_cancelled)
                            {
                                throw new Exception("中断されました。");
                            }
                            int x1 = Math.Max(0, x - HueFilterRadius);
                            int x2 = Math.Min(src.Width, x + HueFilterRadius + 1);

                            int numPixels = (y2 - y1) * (x2 - x1);
                            if (numPixels > 0)
                            {
                                // The four corners give any box sum in constant time (bottom-right
                                // minus bottom-left minus top-right plus top-left), so the
                                // per-pixel cost does not grow with the radius.
                                int index11 = (x2 + y2 * (src.Width + 1));
                                int index10 = (x1 + y2 * (src.Width + 1));
                                int index01 = (x2 + y1 * (src.Width + 1));
                                int index00 = (x1 + y1 * (src.Width + 1));

                                long filteredr = (sumsr[index11] - sumsr[index10] - sumsr[index01] + sumsr[index00]);
                                long filteredg = (sumsg[index11] - sumsg[index10] - sumsg[index01] + sumsg[index00]);
                                long filteredb = (sumsb[index11] - sumsb[index10] - sumsb[index01] + sumsb[index00]);

                                // The hue comes from the window's mean colour, so averaging
                                // happens in RGB, not on hue angles.
                                Color c = Color.FromArgb(
                                    (int)(filteredr / numPixels),
                                    (int)(filteredg / numPixels),
                                    (int)(filteredb / numPixels));

                                filteredHues[x + y * src.Width] = c.GetHue();
                            }
                        }
                    }

                    m_filteredHues = filteredHues;
                    m_lastFilterTargetImage = src;
                    m_lastHueFilterRadius = HueFilterRadius;
                }
            }

            // Per channel, 257 cosines of the phase for thickness stepping linearly from
            // MinThickness at index 0 to MaxThickness at 256. Example: 0 to 10e-6, index 128 gives
            // 5e-6; with red 5.65e-7 and difference 0.5, that is about 4.42 turns, cosine about
            // -0.89.
            const int BRIGHTNESS_MAX = 256;
            double[][] cosRatios = new double[ChannelInfos.Count][];
            for (int i = 0; i < cosRatios.Length; i++)
            {
                cosRatios[i] = new double[BRIGHTNESS_MAX + 1];
                for (int j = 0; j < cosRatios[i].Length; j++)
                {
                    double thickness =
                        MinThickness * (cosRatios[i].Length - 1 - j) / (cosRatios[i].Length - 1) +
                        MaxThickness * j / (cosRatios[i].Length - 1);
                    cosRatios[i][j] = Math.Cos((2.0 * Math.PI) * thickness * DiffReflactiveIndex / ChannelInfos[i].WaveLength);
                }
            }

            // One entry per whole degree from 0 to 360. Index 360 is needed because a filtered hue
            // just under 360 rounds up.
            const int ANGLE_MAX = 360;
            double[] axisCos = new double[ANGLE_MAX + 1];
            double[] axisSin = new double[ANGLE_MAX + 1];
            for (int i = 0; i < axisCos.Length; i++)
            {
                double rad = (i * Math.PI) / 180.0;
                axisCos[i] = Math.Cos(2.0 * (PolarizerAngle - rad)) * Math.Cos(2.0 * (AnalyzerAngle - rad));
                axisSin[i] = Math.Sin(2.0 * (PolarizerAngle - rad)) * Math.Sin(2.0 * (AnalyzerAngle - rad));
            }

            for (int y = 0; y < src.Height; y++)
            {
                if (Converting != null)
                {
                    Converting(this, new ImageConverterEventArgs(y, src.Height, ImageConverterEventArgs.EState.Converting));
                }
                for (int x = 0; x < src.Width; x++)
                {
                    if (m_cancelled)
                    {
                        throw new Exception("中断されました。");
                    }
                    Color srcColor = src.GetPixel(x, y);
                    double destr = 0;
                    double destg = 0;
                    double destb = 0;
                    // Brightness 0..1 is scaled to 0..256 and rounded, so 0.5 gives 128.5, stored
                    // as 128.
                    int brightness = (int)(srcColor.GetBrightness() * (cosRatios[0].Length - 1) + 0.5);
                    // Only the filtered hue is rounded; GetHue is truncated.
                    int hue = (int)(
                        FixAxisAngle ? 0.0 :
                        (HueFilterRadius == 0) ? srcColor.GetHue() :
                        m_filteredHues[x + y * src.Width] + 0.5);
                    for (int iCh = 0; iCh < ChannelInfos.Count; iCh++)
                    {
                        // Example: polarizer 0, analyzer pi/2 and axis 45 degrees give axisCos 0
                        // and axisSin -1, so the value is (1 - cos)/2. With cos -0.89 that is
                        // 0.945, square root 0.972, and red adds about 248 to R.
                        double intensity = Math.Max(0, (
                            1.0 + axisCos[hue] + axisSin[hue] * cosRatios[iCh][brightness]
                            ) / 2.0);
                        intensity = Math.Sqrt(intensity);
                        destr += ChannelInfos[iCh].Color.R * intensity;
                        destg += ChannelInfos[iCh].Color.G * intensity;
                        destb += ChannelInfos[iCh].Color.B * intensity;
                    }
                    // Channels whose colours share a component can push the sum past 255, so each
                    // component is capped before the int cast.
                    destr = Math.Min(255, destr);
                    destg = Math.Min(255, destg);
                    destb = Math.Min(255, destb);

                    dest.SetPixel(x, y, Color.FromArgb((int)destr, (int)destg, (int)destb));
                }
            }
        }
    }
}
