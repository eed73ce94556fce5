/*
 * Runs one game screen. StartPreGame resets the level, the two ground images, the sprite and the
 * stars, and a tap on Start begins the frame loop. Each tick adds to a shared scroll distance,
 * totalMove, and reloads the ground image that has scrolled off. It then moves the sprite, checks
 * for a win or a loss, and updates the stars or the distance text. Finally it places every element
 * at its world position minus totalMove. EndGame stops the loop, shows the result panel and saves,
 * and all steps read and write the shared Controller.level.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Notification;
using Runner.Logic;
using System.Windows.Navigation;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Info;

namespace Runner
{
    public partial class GamePageSL : PhoneApplicationPage
    {
        /// <summary>
        /// Raises gameLoop_Update once per rendered frame, but only between Start and Stop.
        /// </summary>
        CompositionTargetGameLoop gameLoop;
        Sprite sprite;

        /// <summary>
        /// World distance scrolled since StartPreGame; screen X of anything equals its world X
        /// minus this value.
        /// </summary>
        double totalMove;
        /// <summary>
        /// True when imgGround0 holds the leftmost visible segment; the other image then sits one
        /// MaxWidth to its right.
        /// </summary>
        bool imgGroundZeroInFront;

        public GamePageSL()
        {

            InitializeComponent();
            gameLoop = new Logic.CompositionTargetGameLoop();
            // Subscribed once here; Start and Stop only attach and detach the rendering hook, so
            // no duplicate Update handlers build up.
            gameLoop.Update += new CompositionTargetGameLoop.UpdateHandler(gameLoop_Update);
        }

        void gameLoop_Update(object sender, TimeSpan elapsed)
        {
            // The same distance drives both scrolling and the sprite's forward step, so an
            // unblocked runner keeps a fixed screen X.
            var moveDist = sprite.getMoveDist(elapsed.TotalMilliseconds);

            totalMove += moveDist;

            // Background moves at a third of the ground speed and wraps every 800 px; at totalMove
            // 3000, -1000 % 800 gives -200.
            imgBgTT.X = (-totalMove / 3) % 800;

            // Reaching the map's width in world X is the only win condition.
            if (Controller.level.IsNormal && sprite.X >= Controller.normalLevel.MapWidth)
            {
                EndGame(true);
            }

            // Passes the index of the segment now at the left edge; when the level reports a
            // change, the image that just scrolled fully off is reloaded with the next map, and
            // the toggle makes the other image the front one.
            if (Controller.level.MustUpdateMap((int)(totalMove / ILevel.MaxWidth)))
            {
                //New image will now be in front
                if (imgGroundZeroInFront)
                {
                    imgGround0.Source = Controller.level.getNextMap();
                }
                else
                {
                    imgGround1.Source = Controller.level.getNextMap();
                }

                imgGroundZeroInFront = !imgGroundZeroInFront;
            }

            // The front image is shifted left by the remainder within the segment, and the back
            // image follows one MaxWidth behind, so the two always tile the view.
            if (imgGroundZeroInFront)
            {
                imgGroundTT0.X = -(totalMove % ILevel.MaxWidth);
                imgGroundTT1.X = (-(totalMove % ILevel.MaxWidth)) + ILevel.MaxWidth;
            }
            else
            {
                imgGroundTT0.X = (-(totalMove % ILevel.MaxWidth)) + ILevel.MaxWidth;
                imgGroundTT1.X = -(totalMove % ILevel.MaxWidth);
            }

            // The infinite level must know which segment the sprite stands in before the sprite
            // queries collisions this frame.
            if (!Controller.level.IsNormal)
                ((InfinityLevel)Controller.level).UpdateSpritePos(sprite.X);

            sprite.Update(elapsed.TotalMilliseconds, moveDist);

            // Uses the screen position from the previous frame's UpdatePositions. Y at 480 means
            // the runner fell off the bottom, and X at 0 or less means a blocked runner was
            // scrolled off the left edge.
            if (runnerTT.Y >= 480 || runnerTT.X <= 0)
            {
                EndGame(false);
            }

            if (Controller.level.IsNormal)
            {
                // Sprite X is its right edge and Y its feet, so the hit box runs 20 px left and 64
                // px up from there.
                FloatRect rect = new FloatRect(this.sprite.X - 20, this.sprite.Y - 64, 20, 64);

                Controller.normalLevel.stars[0].Intersect(this.star1, rect);
                Controller.normalLevel.stars[1].Intersect(this.star2, rect);
                Controller.normalLevel.stars[2].Intersect(this.star3, rect);
                Controller.normalLevel.stars[3].Intersect(this.star4, rect);
            }
            else
            {
                // MaxDist is static, so the best distance carries over between runs and level
                // instances.
                InfinityLevel.MaxDist = Math.Max(InfinityLevel.MaxDist, DistRan());

                txtLevel.Text = "Distance: " + DistRan().ToString("0") + "\nMax: " + InfinityLevel.MaxDist.ToString("0");
            }
            UpdatePositions();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // The level and sprite must be reset before the page is shown.
            StartPreGame();
            base.OnNavigatedTo(e);
        }

        protected override void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
            // Detaches the rendering hook so ticks stop once the page is left.
            gameLoop.Stop();
            base.OnNavigatingFrom(e);
        }



        private void StartPreGame()
        {

            // Start runs first so the level's segment indices and speed are reset before the maps
            // are fetched below.
            Controller.level.Start();
            this.imgBg.Source = Controller.level.mapBackground;

            if (Controller.level.IsNormal)
            {
                txtLevel.Text = Controller.normalLevel.name + "\nLevel: " + Controller.normalLevel.num;
                btnNext.Visibility = Visibility.Visible;
            }
            else
            {
                txtLevel.Text = "Distance: 0\nMax: " + InfinityLevel.MaxDist.ToString("0");
                btnNext.Visibility = Visibility.Collapsed;
            }

            totalMove = 0;
            // The current and next maps start side by side at 0 and MaxWidth, matching
            // imgGroundZeroInFront = true.
            imgGround0.Source = Controller.level.getCurrentMap();
            imgGround1.Source = Controller.level.getNextMap();
            imgGroundTT0.X = 0;
            imgGroundTT1.X = ILevel.MaxWidth;
            imgGroundZeroInFront = true;

            imgBgTT.X = 0;

            btnStart.Visibility = Visibility.Visible;
            gridFinish.Visibility = Visibility.Collapsed;

            // The new sprite reads Controller.level for its starting height, so it must follow the
            // level reset.
            sprite = new Sprite(imgRunner);

            // The four star elements here match stars[0] to stars[3]; the result panel also reads
            // stars[4].
            star1.ReInit();
            star2.ReInit();
            star3.ReInit();
            star4.ReInit();

            UpdatePositions();
        }

        void UpdatePositions()
        {
            runnerTT.Y = sprite.Y;
            runnerTT.X = -totalMove + sprite.X;

            if (Controller.level.IsNormal)
            {
                Canvas.SetTop(star1, Controller.normalLevel.stars[0].y);
                Canvas.SetLeft(star1, (-totalMove + Controller.normalLevel.stars[0].x));

                Canvas.SetTop(star2, Controller.normalLevel.stars[1].y);
                Canvas.SetLeft(star2, (-totalMove + Controller.normalLevel.stars[1].x));

                Canvas.SetTop(star3, Controller.normalLevel.stars[2].y);
                Canvas.SetLeft(star3, (-totalMove + Controller.normalLevel.stars[2].x));

                Canvas.SetTop(star4, Controller.normalLevel.stars[3].y);
                Canvas.SetLeft(star4, (-totalMove + Controller.normalLevel.stars[3].x));
            }
        }

        /// <summary>
        /// On a normal-level loss every star flag is cleared, so stars picked up in the failed run
        /// are not kept; the Next button is hidden when Next returns this same level or a locked
        /// one.
        /// </summary>
        void EndGame(bool isWin)
        {
            // Stopped first so that no further tick runs while the result panel is shown.
            gameLoop.Stop();

            if (Controller.level.IsNormal)
            {
                if (isWin)
                {
                    Controller.normalLevel.Complete();
                }
                else
                {
                    for (int i = 0; i < Controller.normalLevel.stars.Length; i++)
                    {
                        Controller.normalLevel.stars[i].gotIt = false;
                    }
                }

                if (Controller.level == Controller.normalLevel.Next() || Controller.normalLevel.Next().isLocked)
                {
                    btnNext.Visibility = Visibility.Collapsed;
                }

                imgStar1.Source = Controller.normalLevel.stars[0].gotIt ? Star.StarFull : Star.StarEmpty;
                imgStar2.Source = Controller.normalLevel.stars[1].gotIt ? Star.StarFull : Star.StarEmpty;
                imgStar3.Source = Controller.normalLevel.stars[2].gotIt ? Star.StarFull : Star.StarEmpty;
                imgStar4.Source = Controller.normalLevel.stars[3].gotIt ? Star.StarFull : Star.StarEmpty;
                imgStar5.Source = Controller.normalLevel.stars[4].gotIt ? Star.StarFull : Star.StarEmpty;
                txtFinish.Text = isWin ? "Level Complete" : "You Lose";
            }
            else
            {
                this.txtFinish.Text = "You ran " + DistRan().ToString("0") + "!";

                // An infinite run earns one star for each full 1000 units past 1000, up to five at
                // over 5000.
                imgStar1.Source = (DistRan() > 1000) ? Star.StarFull : Star.StarEmpty;
                imgStar2.Source = (DistRan() > 2000) ? Star.StarFull : Star.StarEmpty;
                imgStar3.Source = (DistRan() > 3000) ? Star.StarFull : Star.StarEmpty;
                imgStar4.Source = (DistRan() > 4000) ? Star.StarFull : Star.StarEmpty;
                imgStar5.Source = (DistRan() > 5000) ? Star.StarFull : Star.StarEmpty;
            }


            gridFinish.Visibility = Visibility.Visible;

            // Saved after the star flags and completion state have been updated above.
            Logic.SavedData.SaveAll();
        }

        double DistRan()
        {
            // Measured from world X 420, while the sprite starts at 440, so a fresh run already
            // reads 20.
            return sprite.X - 420;
        }

        private void btnStart_Tap(object sender, GestureEventArgs e)
        {
            btnStart.Visibility = Visibility.Collapsed;
            // Start resets the tick time, so the time spent waiting on this button is not counted
            // as the first frame's elapsed time.
            gameLoop.Start();
        }

        private void menu_Tap(object sender, GestureEventArgs e)
        {
            NavigationService.GoBack();
        }

        private void reload_Tap(object sender, GestureEventArgs e)
        {
            StartPreGame();
        }

        private void next_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            if (Controller.level.IsNormal)
            {
                // Only normal levels have a successor; the page is reset with it in place of the
                // current level.
                Controller.level = Controller.normalLevel.Next();
                StartPreGame();
            }
        }

        private void LayoutRoot_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // A tap on the page starts a jump only when the runner is on the ground; the sprite
            // applies the movement in later updates.
            sprite.Jump();
        }

        private void LayoutRoot_DoubleTap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            sprite.DoubleJump();
        }

    }
}
