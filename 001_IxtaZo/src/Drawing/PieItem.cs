/*
 * Holds one slice of a pie chart: its label, its value and its fill colour.
 */
using System.Drawing;

namespace IxtaZo.Drawing
{
    /// <summary>
    /// 饼图的一项：名称、数值和填充色
    /// </summary>
    public class PieItem
    {
        public string Area { get; set; }

        public int Data { get; set; }

        public Color FillColor { get; set; }
    }
}
