/*
 * A level-selection button. Num is a zero-based index into the level list. Update shows filled or
 * empty stars and either the level number or a lock. A tap on an unlocked level stores it in
 * Controller.level and opens the game page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Runner.Logic;

namespace Runner.uc
{
    public partial class BtnLevel : Grid
    {
        private int num;

        public int Num
        {
            get { return num; }
            set { num = value; }
        }

        public BtnLevel()
        {
            InitializeComponent();
        }

        public void Update()
        {
            NormalLevel level = NormalLevel.getLevel(num);
            star0.Source = level.stars[0].gotItOnce ? Star.StarFull : Star.StarEmpty;
            star1.Source = level.stars[1].gotItOnce ? Star.StarFull : Star.StarEmpty;
            star2.Source = level.stars[2].gotItOnce ? Star.StarFull : Star.StarEmpty;
            star3.Source = level.stars[3].gotItOnce ? Star.StarFull : Star.StarEmpty;
            star4.Source = level.stars[4].gotItOnce ? Star.StarFull : Star.StarEmpty;
            if (level.isLocked)
            {
                txtNum.Visibility = Visibility.Collapsed;
                imgLock.Visibility = Visibility.Visible;
            }
            else
            {
                // Shows the level's own one-based number, not the zero-based Num.
                txtNum.Text = level.num.ToString();
                txtNum.Visibility = Visibility.Visible;
                imgLock.Visibility = Visibility.Collapsed;
            }
        }

        private void Grid_Tap(object sender, GestureEventArgs e)
        {
            if (!NormalLevel.getLevel(num).isLocked)
            {
                Controller.level = NormalLevel.getLevel(num);
                (((Grid)((Grid)Parent).Parent).Parent as Page).NavigationService.Navigate(new Uri("/GamePageSL.xaml", UriKind.Relative));
            }
        }
    }
}
