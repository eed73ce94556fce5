/*
 * A collectible star at a tile position, with a 30 by 30 hit box. gotIt tracks the current attempt
 * and gotItOnce tracks any past attempt. The static star images are shared by the level-selection
 * buttons.
 */
using System;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows;
using System.Windows.Media.Imaging;
using Runner.uc;

namespace Runner.Logic
{
    public class Star
    {
        public int num;
        public int x, y;
        public bool gotItOnce;
        public bool gotIt;
        public static BitmapImage StarEmpty = new BitmapImage(new Uri("/Image/StarEmpty.png", UriKind.Relative));
        public static BitmapImage StarFull = new BitmapImage(new Uri("/Image/StarFull.png", UriKind.Relative));

        private FloatRect rect;

        public Star(int num)
        {
            this.num = num;
        }

        /// <summary>
        /// Converts tile coordinates to pixels. The hit box is inset 5 pixels on each side,
        /// giving 30 × 30.
        /// </summary>
        public void setPos(int x, int y)
        {
            // Tile (3, 2) becomes pixel (120, 80), which puts the hit box at (125, 85).
            this.x = x * ILevel.TileSize;
            this.y = y * ILevel.TileSize;
            rect = new FloatRect(this.x + 5, this.y + 5, 30, 30);
        }

        /// <summary>
        /// A star can be collected only once per attempt. After a hit it plays the control's
        /// collected animation and returns true, and later calls return false until Start clears
        /// gotIt.
        /// </summary>
        public bool Intersect(ucStar uc, FloatRect rect)
        {
            if (!gotIt)
            {
                if (this.rect.Intersects(rect))
                {
                    uc.GotIt();
                    gotIt = true;

                        return true;
                }
            }
            return false;
        }
    }
}
