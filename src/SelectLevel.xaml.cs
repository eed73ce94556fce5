/*
 * Level-selection page that refreshes the star and lock display of every level button each time
 * the page is shown.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace Runner
{
    public partial class SelectLevel : PhoneApplicationPage
    {
        public SelectLevel()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            
            // This runs on every arrival, including returning from a game, so unlocks and stars
            // from Complete show up. Every child of gridBtnLevel must be a BtnLevel, or the cast
            // throws.
            foreach (uc.BtnLevel btnLevel in gridBtnLevel.Children)
                btnLevel.Update();
        }
    }
}
