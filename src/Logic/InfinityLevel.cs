/*
 * Endless level that chains randomly chosen map segments from mapImg. Only the first segment uses
 * index 0, because later picks come from 1 to Length-1. Each segment change raises the speed by
 * 0.1, up to 1.5. Collision lookups shift a column into the mapBool block of the current or next
 * segment, depending on where the sprite stands.
 */
using System;
using System.Linq;
using System.Windows.Media.Imaging;

namespace Runner.Logic
{
    public class InfinityLevel : ILevel
    {
        public static double MaxDist = 0;

        Random rand = new Random();

        public static InfinityLevel level = new InfinityLevel("Image/Map/infinity.png");


        /// <summary>
        /// Count of segment changes so far, compared with the scrolled segment index from the page.
        /// </summary>
        int mapCountIndex;
        int currentMapIndex;
        int nextMapIndex;
        bool isInFirstImg;

        private InfinityLevel(string url)
            : base(url, 2)
        {
            getMap();
            GameSpeed = .5;

        }

        public override bool IsNormal
        {
            get { return false; }
        }

        public override bool GetMapBool(int x, int y)
        {
            // Folds the world column into one segment and then offsets it to that segment's block;
            // for example, column 70 with smallMaxWidth 25 becomes column 20 of the chosen block.
            x %= smallMaxWidth;

            if (isInFirstImg)
                x += currentMapIndex * smallMaxWidth;
            else
                x += nextMapIndex * smallMaxWidth;

            return mapBool[x, y];
        }

        public override int GetXSafe(int val)
        {
            // Clamps only at 0, because columns beyond the width are folded by GetMapBool.
            return Math.Max(val, 0);
        }

        public override void Start()
        {
            mapCountIndex = 0;
            GameSpeed = .5;
            currentMapIndex = 0;
            nextMapIndex = rand.Next(1, mapImg.Length);
            isInFirstImg = true;
        }

        public override bool MustUpdateMap(int i)
        {
            // Advances one segment per call, so a jump of several segments in one frame catches up
            // over the following frames.
            if (mapCountIndex != i)
            {
                // From the starting 0.5, ten segment changes reach the 1.5 cap.
                GameSpeed = Math.Min(GameSpeed + .1, 1.5);

                mapCountIndex++;
                currentMapIndex = nextMapIndex;
                nextMapIndex = rand.Next(1, mapImg.Length);

                return true;
            }

            return false;
        }

        public void UpdateSpritePos(double x)
        {
            // The sprite counts as in the first image while its X is before the end of segment
            // mapCountIndex.
            isInFirstImg = x < mapCountIndex * MaxWidth + MaxWidth;
        }

        public override WriteableBitmap getCurrentMap()
        {
            return mapImg[currentMapIndex];
        }

        public override WriteableBitmap getNextMap()
        {
            return mapImg[nextMapIndex];
        }
    }
}
