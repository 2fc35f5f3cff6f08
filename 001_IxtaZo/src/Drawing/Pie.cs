/*
 * Renders a pie chart bitmap from PieItem values. Items whose truncated angle reaches 36 degrees
 * get their own slice and legend row. All the rest is merged into a final "Other" slice and legend
 * row drawn in the smallest item's colour.
 */
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace IxtaZo.Drawing
{
    public class Pie
    {
        public Pie()
        {
            this.Width = 500;
            this.Height = 300;
            this.Background = Color.WhiteSmoke;
            this.FontColor = Brushes.DimGray;
        }

        public Bitmap DrawingPie(List<PieItem> list)
        {
            int sum;

            // Sorting largest first makes the last item the smallest one, whose colour the Other
            // entry and closing slice reuse.
            list = list.OrderByDescending(o => o.Data).ToList();

            sum = 0;
            foreach (PieItem item in list)
            {
                sum += item.Data;
            }

            Bitmap b = new Bitmap(this.Width, this.Height);
            using (Graphics g = Graphics.FromImage(b))
            {
                g.CompositingQuality = CompositingQuality.HighQuality;
                g.InterpolationMode = InterpolationMode.High;
                g.SmoothingMode = SmoothingMode.HighQuality;

                g.Clear(this.Background);

                // The legend column starts 200 px from the right edge. Each swatch is 30×15 with
                // its label 40 px to the right, and rows step down by 20 px.
                Point left = new Point(this.Width - 200, 40);
                Point right = new Point(this.Width - 160, 42);
                int shownSum = 0;

                for (int i = 0; i < list.Count; i++)
                {
                    // Long integer division truncates the angle, so with sum 1000, Data 100 gives
                    // 36 and gets a legend row, while Data 99 gives 35 and goes to Other.
                    if (list[i].Data * 360L / sum >= 36)
                    {
                        g.FillRectangle(new SolidBrush(list[i].FillColor), left.X, left.Y, 30, 15);
                        g.DrawRectangle(Pens.Gray, left.X, left.Y, 30, 15);
                        g.DrawString(list[i].Area + " ( " + (list[i].Data * 100L / (float)sum).ToString("0.00") + "% ) ", new Font("Arial", 9), this.FontColor, right);
                        left.Y += 20;
                        right.Y += 20;
                        shownSum += list[i].Data;
                    }
                }

                // The Other row is always drawn, even when its share prints as 0.00%.
                g.FillRectangle(new SolidBrush(list.Last().FillColor), left.X, left.Y, 30, 15);
                g.DrawRectangle(Pens.Gray, left.X, left.Y, 30, 15);
                g.DrawString("Other ( " + ((sum - shownSum) * 100L / (float)sum).ToString("0.00") + "% ) ", new Font("Arial", 9), this.FontColor, right);

                float angle = 0, sweepangle = 0;
                for (int i = 0; i < list.Count; i++)
                {
                    // This uses the same truncated angle as the legend test, so slices match
                    // legend rows. For example, Data 250 of 1000 gives 90.
                    sweepangle = list[i].Data * 360L / sum;
                    if (sweepangle >= 36)
                    {
                        // Slices fill a circle of diameter Height-40 inset 20 px, starting at 0
                        // degrees (3 o'clock) and running clockwise.
                        g.FillPie(new SolidBrush(list[i].FillColor), 20, 20, this.Height - 40, this.Height - 40, angle, sweepangle);
                        angle += sweepangle;
                    }
                }

                // The closing slice spans whatever remains of 360 degrees, so it absorbs the small
                // items and every truncated remainder.
                g.FillPie(new SolidBrush(list.Last().FillColor), 20, 20, this.Height - 40, this.Height - 40, angle, 360 - angle);
            }
            return b;
        }

        public Color Background { get; set; }

        public Brush FontColor { get; set; }

        public int Height { get; set; }

        public int Width { get; set; }
    }
}
