/*
 * Drives the built host as a separate process through Phone, feeding it lines such as click, tap,
 * tick, back, deactivate and quit, then checks the printed screens and the saved progress file.
 * xUnit builds a new JobTests, and so a new Phone with an empty store, for each test. Successive
 * Run calls inside one test share that store, so what one run saves is what the next one loads.
 * Phone.Save rewrites single level lines between runs to set up progress that playing alone would
 * not reach quickly.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Runner.Tests
{
    /// <summary>Each job as a user runs it from the host.</summary>
    public class JobTests
    {
        private const string Locked = "True,False,False,False,False,False";
        private const string Open = "False,False,False,False,False,False";
        private readonly Phone phone = new Phone();

        /// <summary>
        /// Only whole lines equal to the given text are counted, so a longer line that merely
        /// contains it does not add to the total.
        /// </summary>
        private static int Count(string screen, string line)
        {
            return screen.Split('\n').Count(l => l == line);
        }

        [Fact]
        public void StartLoadsProgressAndShowsTheMenu()
        {
            // With no input lines, only the start page's screen comes back.
            string[] screens = phone.Run();

            Assert.StartsWith("[MainPage]", screens[0]);
            Assert.Contains("btnPlay button \"Play\"", screens[0]);
            string[] saved = File.ReadAllLines(phone.SaveFile);
            Assert.Equal(new[] { Open, Open, Locked }, saved.Take(3));
            Assert.Equal("0", saved[15]);
        }

        [Fact]
        public void HelpOpensAndBackReturns()
        {
            string[] screens = phone.Run("click btnHelp", "back");

            Assert.StartsWith("[HelpPage]", screens[1]);
            Assert.Contains("\"Double Tap to Jump Higher\"", screens[1]);
            Assert.StartsWith("[MainPage]", screens[2]);
        }

        [Fact]
        public void LevelSelectShowsLocksAndOpensOnlyUnlockedLevels()
        {
            // Grid indexes are 0-based, so gridBtnLevel/2 is level 3, which is locked: screens[2]
            // stays on SelectLevel. gridBtnLevel/1 then opens level 2.
            string[] screens = phone.Run("click btnPlay", "tap gridBtnLevel/2", "tap gridBtnLevel/1");

            string empty = " StarEmpty StarEmpty StarEmpty StarEmpty StarEmpty";
            Assert.Equal(1, Count(screens[1], "BtnLevel \"2\"" + empty));
            // There are fifteen levels: level 1 plus level 2 shown with its number, and levels 3
            // to 15 behind locks, which gives 13.
            Assert.Equal(13, Count(screens[1], "BtnLevel lock" + empty));
            Assert.StartsWith("[SelectLevel]", screens[2]);
            Assert.StartsWith("[GamePageSL]", screens[3]);
            Assert.Contains("MyText txtLevel \"Run / Level: 2\" at 10,10", screens[3]);
            Assert.Contains("MyText \"Tap to Start\"", screens[3]);
        }

        [Fact]
        public void ProgressIsSavedOnLeavingAndLoadedAtLaunch()
        {
            phone.Run("click btnInfinity", "tap btnStart", "tick 1500", "deactivate");
            string deactivated = File.ReadAllLines(phone.SaveFile)[15];

            string[] screens = phone.Run("click btnInfinity", "tap btnStart", "tick 3000", "quit");
            string closed = File.ReadAllLines(phone.SaveFile)[15];

            Assert.True(double.Parse(deactivated) > 50);
            // The second run's endless page shows the best from the first run rounded to a whole
            // number, which shows that it was read back at launch.
            Assert.Contains("\"Distance: 0 / Max: " + double.Parse(deactivated).ToString("0") + "\"", screens[1]);
            Assert.True(double.Parse(closed) > double.Parse(deactivated) + 50);
            // Level 1 gets its first star and level 3 is unlocked by hand. The next run's list
            // shows both, and only levels 4 to 15 stay locked, which gives 12.
            phone.Save((1, "False,True,False,False,False,False"), (3, Open));

            screens = phone.Run("click btnPlay");

            Assert.Contains("BtnLevel \"1\" StarFull StarEmpty StarEmpty StarEmpty StarEmpty", screens[1]);
            Assert.Contains("BtnLevel \"3\" StarEmpty StarEmpty StarEmpty StarEmpty StarEmpty", screens[1]);
            Assert.Equal(12, Count(screens[1], "BtnLevel lock StarEmpty StarEmpty StarEmpty StarEmpty StarEmpty"));
        }

        [Fact]
        public void WinningALevelTakesItsStarsAndUnlocksTheNext()
        {
            // Level 2: three one-tile obstacles; each tap comes while the runner is stuck behind one.
            string[] screens = phone.Run("click btnPlay", "tap gridBtnLevel/1", "tap btnStart",
                "tick 4200", "tap LayoutRoot", "tick 4400", "tap LayoutRoot", "tick 5600", "tap LayoutRoot", "tick 5000",
                "tap gridFinish/0/2/0");

            // screens[10] follows the tenth input line, the last tick. screens[11] follows the
            // finish tap, which returns to the level list.
            string end = screens[10];
            Assert.Contains("MyText txtFinish \"Level Complete\"", end);
            foreach (int star in new[] { 1, 2, 3, 4, 5 })
                Assert.Contains("imgStar" + star + " StarFull", end);
            Assert.Contains("btnNext next", end);
            Assert.Contains("BtnLevel \"2\" StarFull StarFull StarFull StarFull StarFull", screens[11]);
            Assert.Contains("BtnLevel \"3\" StarEmpty", screens[11]);
        }

        [Fact]
        public void StuckBehindAWallOrInAHoleLoses()
        {
            string[] screens = phone.Run("click btnPlay", "tap gridBtnLevel/0", "tap btnStart", "tick 3000", "tick 8500");

            // By 3 s the first star is no longer drawn, yet the lose screen still shows imgStar1
            // empty.
            Assert.DoesNotContain("ucStar star1", screens[4]);
            Assert.Contains("MyText txtFinish \"You Lose\"", screens[5]);
            Assert.Contains("imgStar1 StarEmpty", screens[5]);
            // Level 5 has a hole (see RuleTests), so it is opened by hand. Afterwards, level 1's
            // entry in the list still shows no stars after the lost run.
            phone.Save((5, Open));

            screens = phone.Run("click btnPlay", "tap gridBtnLevel/4", "tap btnStart", "tick 4000", "tap gridFinish/0/2/0");

            Assert.Contains("MyText txtFinish \"You Lose\"", screens[4]);
            Assert.Contains("BtnLevel \"1\" StarEmpty StarEmpty StarEmpty StarEmpty StarEmpty", screens[5]);
        }

        [Fact]
        public void FinishButtonsReplayGoOnOrGoBack()
        {
            phone.Run();
            phone.Save((15, Open));

            // The finish grid's third row picks the action: /0/2/2 goes on to the next level,
            // /0/2/1 replays (even after a loss, when btnNext is absent), and /0/2/0 returns to
            // the level list.
            string[] screens = phone.Run("click btnPlay", "tap gridBtnLevel/0", "tap btnStart", "tick 11500",
                "tap gridFinish/0/2/2", "tap btnStart", "tick 8500", "tap gridFinish/0/2/1", "back",
                "tap gridBtnLevel/14", "tap btnStart", "tick 3500", "tap gridFinish/0/2/0");

            Assert.Contains("btnNext next", screens[4]);
            Assert.Contains("\"Run / Level: 2\"", screens[5]);
            Assert.Contains("\"You Lose\"", screens[7]);
            Assert.DoesNotContain("btnNext", screens[7]);
            Assert.Contains("\"Tap to Start\"", screens[8]);
            Assert.Contains("\"Run / Level: 2\"", screens[8]);
            Assert.StartsWith("[SelectLevel]", screens[9]);
            Assert.Contains("\"You Lose\"", screens[12]);
            Assert.DoesNotContain("btnNext", screens[12]);
            Assert.StartsWith("[SelectLevel]", screens[13]);
        }

        [Fact]
        public void EndlessModeRunsScoresAndKeepsTheBest()
        {
            string[] screens = phone.Run("click btnInfinity", "tap btnStart", "tick 3000", "tick 18000", "quit");

            // Only the leading digit of the distance after 3 s is checked.
            Assert.Contains("MyText txtLevel \"Distance: 2", screens[3]);
            string end = screens[4];
            int ran = int.Parse(end.Split("You ran ")[1].Split('!')[0]);
            // A run that ends between 1000 and 1999 is expected to light the first star only.
            Assert.InRange(ran, 1000, 1999);
            Assert.Contains("imgStar1 StarFull", end);
            Assert.Contains("imgStar2 StarEmpty", end);
            Assert.DoesNotContain("btnNext", end);
            // The best can pass the final distance: a wall met while falling sets the runner back to its edge.
            string max = end.Split(" / Max: ")[1].Split('"')[0];
            Assert.True(int.Parse(max) >= ran);

            screens = phone.Run("click btnInfinity");

            // The best distance read from the end screen must come back on the next launch.
            Assert.Contains("\"Distance: 0 / Max: " + max + "\"", screens[1]);
        }
    }
}
