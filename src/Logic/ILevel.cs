/*
 * Base class for a playable level, holding shared brick and background art and the logic that
 * turns a map image into tile data and drawn bitmaps. A map is 12 tiles high, and each tile is 40
 * pixels. It is cut into chunks 25 tiles (1000 pixels) wide, so only a few bitmaps need to be held
 * and drawn at once. CreateMap reads one pixel per tile: black pixels become solid bricks, and
 * pixels of the star color set star positions. The virtual members return neutral defaults, and
 * derived levels override them to supply the map, chunk switching and bounds.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows;

namespace Runner.Logic
{
    public class ILevel
    {
        #region Fields

        /// <summary>
        /// Edge of a square map tile, in pixels.
        /// </summary>
        public const int TileSize = 40;
        
        /// <summary>
        /// The number of tiles in one chunk. 25 tiles of 40 pixels equals MaxWidth, so each chunk
        /// bitmap is exactly 1000 pixels wide.
        /// </summary>
        protected const int smallMaxWidth = 25;
        public const int MaxWidth = 1000;
        protected const int SizeY = 12;

        /// <summary>
        /// Solid-tile flags indexed [column, row]. Row 0 is the top, and a true value means a
        /// brick.
        /// </summary>
        protected bool[,] mapBool;
        public BitmapImage mapBackground;
        protected WriteableBitmap[] mapImg;
        protected string url;
        public double GameSpeed;

        protected int helpX, helpY;
        private static Rect destRect = new Rect(0, 0, TileSize, TileSize);
        /// <summary>
        /// Static initializers run in textual order. bufferBool and the brick arrays must be set
        /// before bufferImgs, because CreateBufferImg reads all of them.
        /// </summary>
        protected static bool[, ] bufferBool = CreateBufferBool();
        private static BitmapImage[] mapBackgrounds = new BitmapImage[]{
            new BitmapImage(new Uri("/Image/Background/Bg0.png", UriKind.Relative)),
            new BitmapImage(new Uri("/Image/Background/Bg1.png", UriKind.Relative)),
            new BitmapImage(new Uri("/Image/Background/Bg2.png", UriKind.Relative))
        };
        private static WriteableBitmap[] imgBrick0s = new WriteableBitmap[]{
            new WriteableBitmap(0,0).FromContent("Image/Brick/brick00.png"),
            new WriteableBitmap(0,0).FromContent("Image/Brick/brick10.png"),
            new WriteableBitmap(0,0).FromContent("Image/Brick/brick20.png")};
        private static WriteableBitmap[] imgBrick1s = new WriteableBitmap[]{
               new WriteableBitmap(0,0).FromContent("Image/Brick/brick01.png"),
               new WriteableBitmap(0,0).FromContent("Image/Brick/brick11.png"),
               new WriteableBitmap(0,0).FromContent("Image/Brick/brick21.png")};

        private WriteableBitmap imgBrick0, imgBrick1;
        protected WriteableBitmap bufferImg;
        private static WriteableBitmap[] bufferImgs = new WriteableBitmap[]{
               CreateBufferImg(imgBrick0s[0], imgBrick1s[0]),
               CreateBufferImg(imgBrick0s[1], imgBrick1s[1]),
               CreateBufferImg(imgBrick0s[2], imgBrick1s[2])};
        protected string helpS = string.Empty;
        /// <summary>
        /// Exact ARGB color that marks a star in a map image. The match must be exact or the pixel
        /// is treated as empty space.
        /// </summary>
        private Color StarColor = Color.FromArgb(0xFF, 0xFF, 0xD8, 0x00);
        #endregion Fields

        #region Constructors

        /// <summary>
        /// num selects the theme (0 to 2), which sets the background, both brick images and the
        /// buffer strip for this level.
        /// </summary>
        public ILevel(string url, int num)
        {
            this.url = url;
            mapBackground = mapBackgrounds[num];
            imgBrick0 = imgBrick0s[num];
            imgBrick1 = imgBrick1s[num];
            bufferImg = bufferImgs[num];
        }

        #endregion Constructors

        #region Properties

        public virtual bool IsNormal
        {
            get { return false; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Builds one chunk-wide grid in which only the bottom row (row 11) is solid, giving a flat
        /// floor to show after the last real chunk.
        /// </summary>
        protected static bool[ , ] CreateBufferBool()
        {
            bool[ , ] ret = new bool[smallMaxWidth, SizeY];
            for (int i = 0; i < smallMaxWidth; i++)
                for (int j = 0; j < SizeY; j++)
                    ret[i, j] = j == SizeY - 1;
            return ret;
        }

        /// <summary>
        /// Draws the flat floor grid into a 1000 by 480 bitmap with the given theme's bricks. It is
        /// computed once per theme and shared by every level of that theme.
        /// </summary>
        private static WriteableBitmap CreateBufferImg(WriteableBitmap imgBrick0, WriteableBitmap imgBrick1)
        {
            WriteableBitmap ret = new WriteableBitmap(ILevel.MaxWidth, TileSize * SizeY);
            ret.Clear(Colors.Transparent);
            for (int i = 0; i < ILevel.smallMaxWidth; i++)
                for (int j = 0; j < ILevel.SizeY; j++)
                {
                    if (ILevel.bufferBool[i, j])
                    {
                        int x = (i * ILevel.TileSize) % ILevel.MaxWidth;
                        // A brick with empty space above it is a surface tile and gets imgBrick1.
                        // Bricks in row 0 or under another brick get imgBrick0.
                        if (j != 0 && !ILevel.bufferBool[i, j - 1])
                            ret.Blit(new Rect(x, j * ILevel.TileSize, ILevel.TileSize, ILevel.TileSize), imgBrick1, destRect);
                        else
                             ret.Blit(new Rect(x, j * ILevel.TileSize, ILevel.TileSize, ILevel.TileSize), imgBrick0, destRect);
                    }
                }
            ret.Invalidate();
            return ret;
        }

        /// <summary>
        /// Clamps a row index into 0..11 so tile lookups never leave the grid.
        /// </summary>
        public int GetYSafe(int val)
        {
            return Math.Max(Math.Min(ILevel.SizeY - 1, val), 0);
        }

        public virtual int GetXSafe(int val)
        {
            return 0;
        }

        public virtual bool GetMapBool(int x, int y)
        {
            return false;
        }

        public virtual bool MustUpdateMap(int i)
        { return false; }

        public virtual WriteableBitmap getCurrentMap()
        { return null; }

        public virtual WriteableBitmap getNextMap()
        { return null; }

        public virtual void Start()
        { }

        /// <summary>
        /// The map is built lazily on first access and then reused for later calls.
        /// </summary>
        protected WriteableBitmap[] getMap()
        {
            if (mapImg == null)
                CreateMap();
            return mapImg;
        }

        protected void CreateMap()
        {
            WriteableBitmap mapPixels = new WriteableBitmap(0, 0).FromContent(url);
            // One chunk for every 25 pixel columns, rounded down. A 75-pixel-wide map image gives
            // 3 chunks.
            mapImg = new WriteableBitmap[mapPixels.PixelWidth / smallMaxWidth];
            for (int i = 0; i < mapImg.Length; i++)
            {
                mapImg[i] = new WriteableBitmap(ILevel.MaxWidth, mapPixels.PixelHeight * ILevel.TileSize);
                mapImg[i].Clear(Colors.Transparent);
            }
            int k = 0;
            mapBool = new bool[mapPixels.PixelWidth, ILevel.SizeY];
            for (int x = 0; x < mapPixels.PixelWidth; x++)
                for (int y = 0; y < ILevel.SizeY; y++)
                {
                    // A star pixel claims the next star slot in column-major scan order and leaves
                    // that tile empty, because the continue skips the mapBool assignment.
                    if (mapPixels.GetPixel(x, y) == StarColor)
                    {
                        (this as NormalLevel).stars[k].setPos(x, y);
                        k++;
                        continue;
                    }
                    mapBool[x, y] = mapPixels.GetPixel(x, y) == Colors.Black;
                    if (mapBool[x, y])
                    {
                        // mi is the x position inside the chunk and p is the chunk index. For
                        // column 30, mi is 1200 % 1000 = 200 and p is 30 / 25 = 1.
                        int mi = (x * ILevel.TileSize) % ILevel.MaxWidth;
                        int p = x / ILevel.smallMaxWidth;
                        if (y != 0 && !mapBool[x, y - 1])
                            mapImg[p].Blit(new Rect(mi, y * ILevel.TileSize, ILevel.TileSize, ILevel.TileSize), imgBrick1, destRect);
                        else
                            mapImg[p].Blit(new Rect(mi, y * ILevel.TileSize, ILevel.TileSize, ILevel.TileSize), imgBrick0, destRect);
                    }
                }
            if (helpS != string.Empty)
            {
                TextBlock txt = new TextBlock();
                txt.FontSize = 30;
                txt.FontFamily = new FontFamily("Comic Sans Ms");
                // Text is black only when GameSpeed is between 0.8 and 1.0. For normal levels that
                // means speed 0.9, which is levels 6 to 10 and theme 1, and white text is used
                // otherwise.
                txt.Foreground = new SolidColorBrush(GameSpeed > 0.8 && GameSpeed < 1.0 ? Colors.Black : Colors.White);
                txt.Text = helpS;
                WriteableBitmap wbTxt = new WriteableBitmap(txt, null);
                wbTxt.Invalidate();
                // helpX is an absolute map pixel, so it picks the chunk and the offset within it.
                // 740 gives chunk 0 at x 740.
                mapImg[helpX / MaxWidth].Blit(new Rect(helpX % MaxWidth, helpY, wbTxt.PixelWidth, wbTxt.PixelHeight),
                                        wbTxt,
                                        new Rect(0, 0, wbTxt.PixelWidth, wbTxt.PixelHeight));
            }
            // All chunks are invalidated once at the end, so the pixel changes appear when the
            // chunks are drawn.
            for (int i = 0; i < mapImg.Length; i++)
                mapImg[i].Invalidate();
        }

        #endregion Methods
    }
}
