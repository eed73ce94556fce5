// Stand-in for the WriteableBitmapEx package's calls that src/ makes (FromContent, Clear, Blit,
// GetPixel). FromContent decodes the PNG from the app's content folder with StbImageSharp.
using System.IO;
using StbImageSharp;

namespace System.Windows.Media.Imaging
{
    public static class WriteableBitmapExtensions
    {
        public static WriteableBitmap FromContent(this WriteableBitmap bmp, string relativePath)
        {
            using (Stream stream = File.OpenRead(Path.Combine(AppContext.BaseDirectory, relativePath)))
            {
                ImageResult image = ImageResult.FromStream(stream, ColorComponents.RedGreenBlueAlpha);
                WriteableBitmap result = new WriteableBitmap(image.Width, image.Height);
                byte[] d = image.Data;
                for (int i = 0; i < result.Pixels.Length; i++)
                    result.Pixels[i] = d[i * 4 + 3] << 24 | d[i * 4] << 16 | d[i * 4 + 1] << 8 | d[i * 4 + 2];
                return result;
            }
        }

        public static void Clear(this WriteableBitmap bmp, Color color)
        {
            Array.Fill(bmp.Pixels, color.A << 24 | color.R << 16 | color.G << 8 | color.B);
        }

        public static Color GetPixel(this WriteableBitmap bmp, int x, int y)
        {
            int c = bmp.Pixels[y * bmp.PixelWidth + x];
            return Color.FromArgb((byte)(c >> 24), (byte)(c >> 16), (byte)(c >> 8), (byte)c);
        }

        /// <summary>
        /// Copies sourceRect of source onto destRect, one pixel for one pixel, leaving out
        /// transparent pixels and whatever falls outside either bitmap.
        /// </summary>
        public static void Blit(this WriteableBitmap bmp, Rect destRect, WriteableBitmap source, Rect sourceRect)
        {
            int w = (int)Math.Min(destRect.Width, sourceRect.Width), h = (int)Math.Min(destRect.Height, sourceRect.Height);
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    int sx = (int)sourceRect.X + x, sy = (int)sourceRect.Y + y, dx = (int)destRect.X + x, dy = (int)destRect.Y + y;
                    if (sx < 0 || sy < 0 || sx >= source.PixelWidth || sy >= source.PixelHeight
                        || dx < 0 || dy < 0 || dx >= bmp.PixelWidth || dy >= bmp.PixelHeight)
                        continue;
                    int c = source.Pixels[sy * source.PixelWidth + sx];
                    if ((c >> 24) != 0)
                        bmp.Pixels[dy * bmp.PixelWidth + dx] = c;
                }
        }
    }
}
