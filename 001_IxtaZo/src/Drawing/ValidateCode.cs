/*
 * Builds image verification codes. RandomChar draws four entries from a comma-separated character
 * set using a cryptographic random generator, and the caller passes that text to CreateCode.
 * CreateCode draws each character onto a 52 by 22 bitmap with a random font, size, style, brush
 * and position. TwistImage shifts the pixels of a bitmap along a sine wave to distort it. The
 * character set is per-instance state that RandomChar reads and that callers can replace through
 * CharCollection before drawing.
 */
using System;
using System.Text;

using System.Drawing;
using System.IO;
using System.Security.Cryptography;

namespace IxtaZo.Drawing
{
    /// <summary>
    /// 验证码类
    /// </summary>
    public class ValidateCode
    {
        /// <summary>
        /// 验证码的字符集（去掉了一些容易混淆的字符）
        /// </summary>
        private string _charCollection = "2,3,4,5,6,7,8,9,a,b,c,d,e,f,g,h,j,k,m,n,p,q,r,s,t,u,v,w,x,y,z,A,B,C,D,E,F,G,H,J,K,L,M,N,P,Q,R,S,T,U,V,W,X,Y,Z";
        /// <summary>
        /// 生成验证码图片
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public Bitmap CreateCode( string text )
        {
            // The canvas is fixed at 52 by 22 pixels. Characters step about 12 to 13 pixels apart,
            // so four characters fit; a fifth would start at 48 or 52 and is mostly clipped.
            Bitmap img = new Bitmap( 52, 22 );	//画板
            // Used only for layout variation; the characters themselves come from the caller's
            // text.
            Random rnd = new Random();
            string[] fonts = { "Arial", "Verdana", "Tahoma" };	//字体库
            Brush[] brushes ={ Brushes.Orchid, Brushes.YellowGreen, Brushes.DarkGreen };	//笔刷库

            using ( Graphics g = Graphics.FromImage( img ) )
            {
                //清除图片上已有数据
                g.Clear( Color.WhiteSmoke );

                //写随机字符
                using ( StringFormat format = new StringFormat() )
                {
                    for ( int i = 0; i < text.Length; ++i )
                    {
                        // The upper bounds of Random.Next are exclusive, so the font index is 0 to
                        // 2 and the size is 9 to 12 points. Next(-3, 3) yields -3 to 2, so italic
                        // is picked only for 1 or 2, two chances in six.
                        using ( Font font = new Font( fonts[ rnd.Next( 0, 3 ) ], rnd.Next( 9, 13 ), ( rnd.Next( -3, 3 ) > 0 ? FontStyle.Italic : FontStyle.Regular ) ) )
                        {
                            format.Alignment = StringAlignment.Near;
                            format.LineAlignment = StringAlignment.Center;
                            format.FormatFlags = StringFormatFlags.NoWrap;

                            // Each character's x is i times a fresh random 12 or 13, so the third
                            // character (i = 2) starts at 24 or 26. Its y is shifted by -5 to 4
                            // pixels around the vertically centred line.
                            g.DrawString( // Draw  the string
                                text[ i ].ToString(),	//Got the string as the parameter 
                                font,
                                brushes[ rnd.Next( 0, 3 ) ],	//pick up the pen
                                new RectangleF( i * rnd.Next( 12, 14 ), rnd.Next( -5, 5 ), 52, 22 ),	//Where to draw the string
                                format
                                );
                        }
                    }
                }

            }
            // The returned bitmap belongs to the caller, who must dispose it.
            return img;
        }

        /// <summary>
        /// 扭曲图片（波浪）
        /// </summary>
        /// <param name="srcBmp">原始图片</param>
        /// <param name="bXDir">指定波动方向，true：横向 false：纵向</param>
        /// <param name="dMultValue">波动数据</param>
        /// <param name="dPhase">相位</param>
        /// <returns>波动之后的图片</returns>
        private Bitmap TwistImage( Bitmap srcBmp, bool bXDir, double dMultValue, double dPhase )
        {
            // Approximates 2π, so one full sine period spans the length of the base axis.
            double PI_2 = 6.28;
            Bitmap destBmp = new Bitmap( srcBmp.Width, srcBmp.Height );

            // 将位图背景填充为白色
            using ( Graphics graph = Graphics.FromImage( destBmp ) )
            {
                graph.FillRectangle( new SolidBrush( Color.WhiteSmoke ), 0, 0, destBmp.Width, destBmp.Height );
            }

            // 计算正弦波的波峰的高度
            double dBaseAxisLen = bXDir ? destBmp.Height : destBmp.Width;

            // The loops skip the outer one-pixel border, so those destination pixels keep the fill
            // colour.
            for ( int i = 1; i < destBmp.Width - 1; i++ )
            {
                for ( int j = 1; j < destBmp.Height - 1; j++ )
                {
                    // 计算偏移量
                    double dx = bXDir ? PI_2 * j / dBaseAxisLen : PI_2 * i / dBaseAxisLen;
                    // dPhase shifts where along the axis the wave starts.
                    dx += dPhase;
                    // Example with bXDir true, height 22 and phase 0: row j = 5 gives dx ≈ 1.43
                    // and sin ≈ 0.99, so x moves by about dMultValue. Row j = 11 gives dx ≈ 3.14
                    // and sin ≈ 0, so that row barely moves. The int cast truncates toward zero.
                    double dy = Math.Sin( dx );

                    // 取得当前点的颜色
                    int nOldX = bXDir ? i + ( int )( dy * dMultValue ) : i;
                    int nOldY = bXDir ? j : j + ( int )( dy * dMultValue );

                    // Each pixel is read at source (i, j) and written at its shifted position.
                    // Targets outside the image are dropped, and destination pixels that no source
                    // maps to keep the WhiteSmoke fill.
                    Color color = srcBmp.GetPixel( i, j );
                    if ( nOldX >= 0 && nOldX < destBmp.Width
                     && nOldY >= 0 && nOldY < destBmp.Height )
                    {
                        destBmp.SetPixel( nOldX, nOldY, color );
                    }
                }
            }

            return destBmp;
        }

        /// <summary>
        /// 验证码的字符集，默认为：2,3,4,5,6,7,8,9,a,b,c,d,e,f,g,h,j,k,m,n,p,q,r,s,t,u,v,w,x,y,z,A,B,C,D,E,F,G,H,J,K,L,M,N,P,Q,R,S,T,U,V,W,X,Y,Z
        /// </summary>
        public string CharCollection
        {
            get { return _charCollection; }
            set { _charCollection = value; }
        }

        /// <summary>
        /// 创建随机的验证码显示
        /// </summary>
        /// <returns></returns>
        public string RandomChar()
        {
            // Splitting on commas means an entry can be longer than one character. Empty entries,
            // such as those left by a trailing comma, can also be drawn.
            string[] chars = _charCollection.Split( new char[] { ',' } );

            string text = "";

            using ( RandomNumberGenerator rng = RandomNumberGenerator.Create() )
            {
                byte[] buffer = new byte[ 4 ];
                // Runs for i = 1 to 4, so the result always has exactly four entries.
                for ( int i = 1; i < 5; ++ i )
                {
                    rng.GetBytes( buffer );
                    // The unsigned 32-bit value modulo the entry count picks an index. With the
                    // default 55 entries, a value of 1000 gives 1000 % 55 = 10, which is "c".
                    int n = ( int )( BitConverter.ToUInt32( buffer, 0 ) % ( uint )chars.Length );
                    text += chars[ n ];
                }
            }
            return text;
        }
    }

    
}
