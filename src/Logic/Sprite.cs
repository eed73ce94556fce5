/*
 * Runner physics in world pixels, where X is the right edge and Y the feet. Each Update advances
 * the animation by elapsed time times game speed, steps forward unless a solid tile blocks, then
 * runs a Run/Fall/Jump state machine against the level's tile grid. Jump and DoubleJump only set
 * the state and the remaining rise; the movement happens in later Updates. The frame images are
 * shared statically.
 */
using System;
using System.Linq;
using System.Windows.Media.Imaging;
using System.Windows.Controls;

namespace Runner.Logic
{
    public class Sprite
    {
        const int spriteWidth = 20;
        const int spriteHeight = 64;

        static BitmapImage[] srcRunner;
        RunnerState runnerState;

        Image imgRunner;

        /// <summary>
        /// Three frames of 150 ms each, so the cycle wraps at 450 ms; currentMs 320 shows frame 2.
        /// </summary>
        int msPerFrame = 150;
        int msTotal;
        int currentMs;

        public double X;
        public double Y;

        /// <summary>
        /// Pixels of rise per jump; a double jump adds 45, for 93 in all.
        /// </summary>
        static double jumpPower = 48;
        static double doubleJumpPower = 45;
        double currentJumpPower;

        /// <summary>
        /// Set by a ground tap so that a double tap that follows can add power once while in the
        /// air.
        /// </summary>
        bool tappedJumped;

        public Sprite(Image imgRunner)
        {
            this.imgRunner = imgRunner;

            this.msTotal = msPerFrame * 3;

            if (srcRunner == null)
            {
                srcRunner = new BitmapImage[3] {
            new BitmapImage(new Uri("/Image/sprite/s0.png",UriKind.Relative)),
            new BitmapImage(new Uri("/Image/sprite/s1.png",UriKind.Relative)),
            new BitmapImage(new Uri("/Image/sprite/s2.png",UriKind.Relative)),
            };
            }

            X = 440;
            // Scans column 10 from the top over rows 0–11 and puts the feet on the first solid
            // tile found; if none is found, Y stays 0.
            for (int i = 0; i < 12; i++)
            {
                if (Controller.level.GetMapBool(10, i))
                {
                    Y = i * ILevel.TileSize;
                    break;
                }
            }

            runnerState = RunnerState.Fall;
        }

        public void Update(double ms, double gameAdvance)
        {
            // Game speed also speeds up the animation.
            currentMs += (int)(ms * Controller.level.GameSpeed);
            currentMs %= msTotal;

            imgRunner.Source = srcRunner[currentMs / msPerFrame];
            GoForward(gameAdvance);
            GoUpDown(ms);
        }

        private void GoForward(double gameAdvance)
        {

            // Head row down to the row just above the feet, so the floor tile is not seen as a
            // wall.
            int top = GetTop(0);
            int bot = GetBottom(-1);
            int right = GetRight(gameAdvance);

            bool hit = false;
            for (int y = top; y <= bot; y++)
            {
                if (Controller.level.GetMapBool(right, y))
                {
                    hit = true;
                    break;
                }
            }
            if (hit)
            {
                // Snaps the right edge to the blocking column's left side while the screen keeps
                // scrolling, which pushes the runner left on screen.
                X = right * ILevel.TileSize;
                return;
            }


            X += gameAdvance;
        }

        private void GoUpDown(double ms)
        {
            // A running sprite starts falling when neither its left nor its right edge has a solid
            // tile at foot level.
            if (runnerState == RunnerState.Run)
            {
                //make the runner fall.. there is no ground here
                int y = GetBottom(0);
                int right = GetRight(0);
                int left = GetLeft();

                if (!Controller.level.GetMapBool(right, y) && !Controller.level.GetMapBool(left, y))
                {
                    runnerState = RunnerState.Fall;
                }
            }

            double moveDist = 0;

            if (runnerState == RunnerState.Jump)
            {
                moveDist = getJumpDist(ms);
                // Rise is capped at the power left, so a whole jump rises by exactly that power.
                moveDist = Math.Min(moveDist, currentJumpPower);
                int ytop = GetTop(-moveDist);
                int right = GetRight(0);
                int left = GetLeft();

                currentJumpPower -= moveDist;

                // Head would pass the top of the world, so the sprite stops rising with its head
                // at 0.
                if (Y - moveDist < spriteHeight)
                {
                    runnerState = RunnerState.Fall;
                    Y = spriteHeight;
                }
                else if (Controller.level.GetMapBool(right, ytop) || Controller.level.GetMapBool(left, ytop))
                {
                    runnerState = RunnerState.Fall;
                    // Head entered a solid tile, so the sprite is placed with its head just under
                    // that tile.
                    Y = ((ytop + 1) * ILevel.TileSize) + spriteHeight;
                }
                else if (currentJumpPower <= 0)
                {
                    runnerState = RunnerState.Fall;
                    Y -= moveDist;
                }
                else
                {
                    Y -= moveDist;
                }
            }


            if (runnerState == RunnerState.Fall)
            {
                // Subtracts the rise used this frame; at 16 ms and speed 1 the budget is 4 px, so
                // after 3 px of rise it falls 1 px.
                double fallDist = getJumpDist(ms) - moveDist;

                int bottom = GetBottom(fallDist);
                int right = GetRight(0);
                int left = GetLeft();

                if (Controller.level.GetMapBool(right, bottom) || Controller.level.GetMapBool(left, bottom))
                {
                    runnerState = RunnerState.Run;
                    // Feet land on the top of the tile row that was hit.
                    Y = bottom * ILevel.TileSize;
                    return;
                }

                Y += fallDist;
            }

        }


        double getJumpDist(double ms)
        {
            // 0.25 px per ms at speed 1.
            return ms * .25 * Controller.level.GameSpeed;
        }

        public double getMoveDist(double ms)
        {
            // 1/6 px per ms at speed 1; 16 ms at speed 0.5 gives about 1.33 px.
            return ms / 6 * Controller.level.GameSpeed;
        }

        public void Jump()
        {
            if (runnerState == RunnerState.Run)
            {
                tappedJumped = true;
                runnerState = RunnerState.Jump;
                currentJumpPower = jumpPower;
                return;
            }

            // A tap while in the air removes the right to a later double-jump boost.
            tappedJumped = false;
        }

        public void DoubleJump()
        {

            if (runnerState == RunnerState.Run)
            {
                runnerState = RunnerState.Jump;
                // A double tap on the ground gives both powers at once.
                currentJumpPower = jumpPower + doubleJumpPower;
                return;
            }

            // Mid-air boost, allowed only once after a tap jump.
            if (runnerState == RunnerState.Jump && tappedJumped)
            {
                tappedJumped = false;
                runnerState = RunnerState.Jump;
                currentJumpPower += doubleJumpPower;
                return;
            }

        }

        int GetRight(double mod)
        {
            // The minus 1 keeps an edge lying on a column boundary in the column to its left; for
            // example, X 64 with a TileSize of 32 gives column 1.
            return Controller.level.GetXSafe((int)(((X + mod) - 1) / ILevel.TileSize));
        }

        int GetLeft()
        {
            return Controller.level.GetXSafe((int)((X - spriteWidth) / ILevel.TileSize));
        }

        int GetBottom(double mod)
        {
            return Controller.level.GetYSafe((int)((Y + mod) / ILevel.TileSize));
        }

        int GetTop(double mod)
        {
            return Controller.level.GetYSafe((int)((Y - spriteHeight + mod) / ILevel.TileSize));
        }

        private enum RunnerState
        {
            Run,
            Fall,
            Jump
        }
    }
}
