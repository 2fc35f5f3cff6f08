/*
 * Holds an image file path together with the left and top position where it is placed.
 */
namespace IxtaZo.Drawing
{
    public class PictureItem
    {
        public PictureItem(int left, int top, string path)
        {
            Left = left;
            Top = top;
            Path = path;
        }

        public int Left { get; set; }

        public string Path { get; set; }

        public int Top { get; set; }
    }
}
