/*
 * Exercises the game logic in-process, with no host and no clock. Start sets the static
 * Controller.level, starts it, builds its map and then makes a Sprite over a bare Image. Frames
 * steps that sprite with fixed 10 ms updates. Level objects are shared statics, since getLevel(14)
 * returns the same object twice, so a test that changes saved flags loads a neutral line back
 * before it ends.
 */
using System.Linq;
using System.Windows.Controls;
using Runner.Logic;
using Xunit;

namespace Runner.Tests
{
    /// <summary>The rules the jobs rest on, driven frame by frame with no real time.</summary>
    public class RuleTests
    {
        /// <summary>
        /// num is 1-based and getLevel is 0-based. The sprite is created only after the level is
        /// started and its map is built.
        /// </summary>
        private static Sprite Start(int num)
        {
            Controller.level = NormalLevel.getLevel(num - 1);
            Controller.level.Start();
            Controller.level.getCurrentMap();
            return new Sprite(new Image());
        }

        /// <summary>Runs frames of 10 ms (1.5 px of rise at level 1's speed) and gives the highest the feet reached.</summary>
        private static double Frames(Sprite sprite, int count)
        {
            // Screen Y grows downward, so the smallest Y seen is the highest point reached.
            double top = sprite.Y;
            for (int i = 0; i < count; i++)
            {
                sprite.Update(10, sprite.getMoveDist(10));
                top = System.Math.Min(top, sprite.Y);
            }
            return top;
        }

        [Fact]
        public void JumpRisesOneTileDoubleTapTwoAndTheRunnerLands()
        {
            Sprite sprite = Start(1);
            Frames(sprite, 3);
            // The feet rest at 440, the top of row 11 (11 × 40), which is solid ground in level 1.
            Assert.Equal(440, sprite.Y);

            sprite.Jump();
            // A jump peaks at 392, which is 48 px above the ground.
            Assert.Equal(392, Frames(sprite, 80), 3);
            Assert.Equal(440, sprite.Y);

            sprite.Jump();
            sprite.DoubleJump();
            sprite.DoubleJump();
            // A jump followed by double jumps peaks at 347, 93 px up, and the runner is back at
            // 440 afterwards.
            Assert.Equal(347, Frames(sprite, 140), 3);
            Assert.Equal(440, sprite.Y);
        }

        [Fact]
        public void AWallStopsTheRunnerAndAHoleDropsIt()
        {
            Sprite sprite = Start(1);
            Frames(sprite, 800);
            // After 8 s the runner is held at x 1040, the left edge of column 26, whose wall tile
            // is checked in CreateMapReadsChunksSolidTilesAndFourStars.
            Assert.Equal(26 * 40, sprite.X);
            Assert.Equal(440, sprite.Y);

            sprite.Jump();
            Frames(sprite, 60);
            Assert.True(sprite.X > 26 * 40);

            sprite = Start(5);
            Frames(sprite, 400);
            // In level 5 the feet end at or below 480, the bottom of the ground row, so the runner
            // has fallen through.
            Assert.True(sprite.Y >= 480);
        }

        [Fact]
        public void CompleteUnlocksTheNextAndKeepsStarsWithTheFifthForAllFour()
        {
            // Index 12 is level 13, whose first flag stays True through every Complete. Complete
            // unlocks the next level but not itself.
            NormalLevel level = NormalLevel.getLevel(12), next = level.Next();
            level.Start();
            level.stars[0].gotIt = true;
            level.Complete();

            Assert.False(next.isLocked);
            Assert.Equal("True,True,False,False,False,False", level.Save());

            level.Start();
            foreach (Star star in level.stars.Take(4).Skip(1))
                star.gotIt = true;
            level.Complete();
            // Stars 2 to 4 are added, and star 1 from the earlier run is kept. The fifth flag
            // stays False because star 1 was not taken in this run.
            Assert.Equal("True,True,True,True,True,False", level.Save());

            level.stars[0].gotIt = true;
            level.Complete();
            // Taking all four stars in the same run sets the fifth flag.
            Assert.Equal("True,True,True,True,True,True", level.Save());
            Assert.Same(NormalLevel.getLevel(14), NormalLevel.getLevel(14).Next());

            // The shared level objects are put back to a locked line with no stars so that later
            // tests start clean.
            level.Load("True,False,False,False,False,False");
            next.Load("True,False,True,False,False,False");
            Assert.True(level.isLocked);
            Assert.Equal("True,False,True,False,False,False", next.Save());
            next.Load("True,False,False,False,False,False");
        }

        [Fact]
        public void EndlessSpeedRisesASegmentAtATimeToOnePointFive()
        {
            InfinityLevel level = InfinityLevel.level;
            level.Start();
            Assert.Equal(0.5, level.GameSpeed);
            // Passing the same value as the previous call answers false, and a different value
            // answers true and raises the speed by 0.1.
            Assert.False(level.MustUpdateMap(0));

            Assert.True(level.MustUpdateMap(3));
            Assert.Equal(0.6, level.GameSpeed, 6);
            for (int i = 2; i <= 12; i++)
                Assert.True(level.MustUpdateMap(i));
            // Twelve changes at +0.1 each would reach 1.7, so 1.5 is a ceiling.
            Assert.Equal(1.5, level.GameSpeed, 6);
            Assert.False(level.MustUpdateMap(12));
        }

        [Fact]
        public void CreateMapReadsChunksSolidTilesAndFourStars()
        {
            NormalLevel level = NormalLevel.getLevel(0);
            level.getCurrentMap();

            Assert.Equal(2000, level.MapWidth);
            // MapWidth 2000 is 50 columns of 40 px, and row 11 is solid across all of them.
            Assert.True(Enumerable.Range(0, 50).All(x => level.GetMapBool(x, 11)));
            Assert.True(level.GetMapBool(26, 10));
            Assert.False(level.GetMapBool(25, 10) || level.GetMapBool(16, 10));
            // Four stars come from the map, and the fifth sits at (0,0).
            Assert.Equal(new[] { (640, 400), (880, 360), (1280, 400), (1680, 360), (0, 0) }, level.stars.Select(s => (s.x, s.y)));
            // An x of 80, past the 50 columns, comes back as the last column, 49.
            Assert.Equal(49, level.GetXSafe(80));
        }
    }
}
