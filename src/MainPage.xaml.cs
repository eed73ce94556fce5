/*
 * Main menu code-behind that navigates to level selection, help or the game page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Runner.Logic;

namespace Runner
{
    public partial class MainPage : PhoneApplicationPage
    {
        public MainPage()
        {
            InitializeComponent();
        }

        private void btnPlay_Click(object sender, RoutedEventArgs e)
        {
            this.NavigationService.Navigate(new Uri("/SelectLevel.xaml", UriKind.Relative));
        }

        private void btnHelp_Click(object sender, RoutedEventArgs e)
        {
            this.NavigationService.Navigate(new Uri("/HelpPage.xaml", UriKind.Relative));
        }

        private void btnInfinity_Click(object sender, RoutedEventArgs e)
        {
            // The infinity level is stored in Controller.level before navigating, so the game page
            // starts that mode.
            Controller.level = InfinityLevel.level; 
            this.NavigationService.Navigate(new Uri("/GamePageSL.xaml", UriKind.Relative));
        }
    }
}
