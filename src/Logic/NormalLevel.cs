/*
 * The fixed set of 15 story levels. Each has a number, a name, a lock flag and five stars, and the
 * levels are held in a static array built once. Level numbers pick the map file, theme and speed.
 * During play the current chunk advances one step at a time, and after the last chunk the shared
 * flat buffer is shown. Complete records progress, and Save and Load turn that progress into one
 * comma-separated line per level for SavedData.
 */
using System;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Controls;

namespace Runner.Logic
{
    public class NormalLevel : ILevel
    {
        #region Fields

        public const int Count = 15;

        public int num;
        public string name;
        private int currentImage;
        /// <summary>
        /// Five star slots. Slots 0 to 3 are placed by the map, and slot 4 is awarded by Complete.
        /// </summary>
        public Star[] stars = new Star[5];
        public bool isLocked = true;
        /// <summary>
        /// Total map width in pixels. It reads mapImg directly, so the map must already have been
        /// built through getMap.
        /// </summary>
        public double MapWidth
        {
            get { return mapImg.Length * ILevel.MaxWidth; }
        }

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Theme is (num - 1) / 5: levels 1 to 5 use theme 0, 6 to 10 use theme 1, and 11 to 15 use
        /// theme 2. Speed follows the same grouping, so theme 0 gives 0.6, theme 1 gives 0.9 and
        /// theme 2 gives 1.2.
        /// </summary>
        public NormalLevel(int num, string name, bool isLocked)
            : base("Image/Map/map" + num + ".png", (num - 1) / 5)
        {
            this.num = num;
            this.name = name;
            this.isLocked = isLocked; 
            GameSpeed = 0.6 + ((num - 1) / 5) * 0.3;
            for (int i = 0; i < 5; i++)
                stars[i] = new Star(i);
        }

        #endregion Constructors

        #region Properties

        public override bool IsNormal
        {
            get { return true; }
        }

        #endregion Properties

        #region Methods

        public override bool GetMapBool(int x, int y)
        {
            return mapBool[x, y];
        }

        public override int GetXSafe(int val)
        {
            return Math.Max(Math.Min(mapBool.GetLength(0) - 1, val), 0);
        }

        /// <summary>
        /// Whenever i differs from the current chunk, the chunk advances by exactly one, however
        /// far apart they are. Callers therefore need to ask once per chunk boundary.
        /// </summary>
        public override bool MustUpdateMap(int i)
        {
            if (currentImage != i)
            {
                currentImage++;
                return true;
            }
            return false;
        }

        public override WriteableBitmap getCurrentMap()
        {
            return getMap()[currentImage];
        }

        /// <summary>
        /// After the last real chunk the flat floor strip is returned, so the scrolling view always
        /// has a following bitmap.
        /// </summary>
        public override WriteableBitmap getNextMap()
        {
            if (currentImage + 1 < getMap().Length)
                return getMap()[currentImage + 1];
            else 
                return bufferImg;
        }

        /// <summary>
        /// Resets per-attempt state. gotIt is cleared, while gotItOnce keeps the best progress
        /// across attempts.
        /// </summary>
        public override void Start()
        {
            currentImage = 0;
            for (int i = 0; i < stars.Length; i++)
                stars[i].gotIt = false;
        }

        /// <summary>
        /// levels is zero-based, so levels[num] is the level numbered num + 1. The last level
        /// returns itself.
        /// </summary>
        public NormalLevel Next()
        {
            if (this.num < Count)
                return levels[num];
            else return this;
        }

        /// <summary>
        /// Unlocks the following level and merges this run's stars into gotItOnce. The fifth star
        /// is granted only when stars 0 to 3 were all collected in the same attempt.
        /// </summary>
        public void Complete()
        {
           Next().isLocked = false;
           stars[0].gotItOnce = stars[0].gotIt || stars[0].gotItOnce;
           stars[1].gotItOnce = stars[1].gotIt || stars[1].gotItOnce;
           stars[2].gotItOnce = stars[2].gotIt || stars[2].gotItOnce;
           stars[3].gotItOnce = stars[3].gotIt || stars[3].gotItOnce;
           stars[4].gotItOnce = stars[4].gotIt || stars[4].gotItOnce; 
            if (stars[0].gotIt && stars[1].gotIt && stars[2].gotIt && stars[3].gotIt)
            { 
                stars[4].gotIt = true;
                stars[4].gotItOnce = true;
            }
        }

        /// <summary>
        /// Line format: the lock flag, then the five gotItOnce flags, as six comma-separated
        /// booleans such as "False,True,False,False,False,False". Load reads them back in the same
        /// order.
        /// </summary>
        public string Save()
        {
            return isLocked + "," + stars[0].gotItOnce + "," + stars[1].gotItOnce + "," + stars[2].gotItOnce + "," + stars[3].gotItOnce + "," + stars[4].gotItOnce;
        }

        public void Load(string data)
        {
            string[] split = data.Split(',');
            isLocked = bool.Parse(split[0]);
            stars[0].gotItOnce = bool.Parse(split[1]);
            stars[1].gotItOnce = bool.Parse(split[2]);
            stars[2].gotItOnce = bool.Parse(split[3]);
            stars[3].gotItOnce = bool.Parse(split[4]);
            stars[4].gotItOnce = bool.Parse(split[5]);
        }


        /// <summary>
        /// Built when the class is first used. Levels 1 and 2 start unlocked, and level 15 has its
        /// speed raised to 1.5.
        /// </summary>
        private static NormalLevel[] levels = CreateLevels();

        private static NormalLevel[] CreateLevels()
        {
            NormalLevel[] ret = new NormalLevel[Count];
            ret[0] = new NormalLevel(1, "Start", false);
            ret[1] = new NormalLevel(2, "Run", false);
            ret[2] = new NormalLevel(3, "Super Jump", true);
            ret[3] = new NormalLevel(4, "Stars", true);
            ret[4] = new NormalLevel(5, "Holes", true);
            ret[5] = new NormalLevel(6, "Speed", true);
            ret[6] = new NormalLevel(7, "5th Star", true);
            ret[7] = new NormalLevel(8, "Up or Down", true);
            ret[8] = new NormalLevel(9, "To Jump or Not to Jump", true);
            ret[9] = new NormalLevel(10, "Maze", true);
            ret[10] = new NormalLevel(11, "Faster", true);
            ret[11] = new NormalLevel(12, "Morse Code", true);
            ret[12] = new NormalLevel(13, "Almost Done", true);
            ret[13] = new NormalLevel(14, "Underground", true);
            ret[14] = new NormalLevel(15, "Final", true);
            ret[Count - 1].GameSpeed = 1.5;

            ret[0].SetHelp("Tap to Jump", 740, 420);
            ret[1].SetHelp("Don't get stuck behind", 500, 420);
            ret[2].SetHelp("Double Tap to Jump Higher", 600, 440);
            ret[3].SetHelp("Pick up the stars for an extra challenge", 440, 420);
            ret[4].SetHelp("Don't fall in holes", 340, 440);
            ret[5].SetHelp("Later Levels are faster", 300, 440);
            ret[6].SetHelp("To obtain the 5th star, you must capture every star in a single attempt", 4, 440);
            return ret;
        }

        /// <summary>
        /// Zero-based index: getLevel(0) is level 1.
        /// </summary>
        public static NormalLevel getLevel(int num)
        {
            return levels[num];
        }

        /// <summary>
        /// Sets the hint text and its absolute pixel position, which CreateMap draws into the
        /// matching chunk.
        /// </summary>
        private void SetHelp(string help, int x, int y)
        {
            helpS = help;
            helpX = x;
            helpY = y;
        }
        #endregion Methods
    }
}
