/*
 * Holds a text label with its position and font settings. The constructor replaces a null font
 * family, size or brush with defaults: the 宋体 family name as written, size 12 and a white brush.
 */
using System.Drawing;

namespace IxtaZo.Drawing
{
    public class TextItem
    {
        public TextItem(int left, int top, string text, string fontfamily,int? fontsize, Brush fontcolor)
        {
            Left = left;
            Top = top;
            Text = text;
            FontFamily = fontfamily==null ? " 宋体" : fontfamily;
            FontSize = fontsize == null ? 12 : fontsize;
            FontColor = fontcolor == null ? Brushes.White : fontcolor;
        }

        public Brush FontColor { get; set; }
       
        public string FontFamily { get; set; }

        /// <summary>
        /// This stays nullable even though the constructor never leaves it null, so the setter can
        /// still assign null.
        /// </summary>
        public int? FontSize { get; set; }

        public int Left { get; set; }

        public string Text { get; set; }

        public int Top { get; set; }
    }
}
