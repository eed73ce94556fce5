/*
 * Code-behind for a help page that only loads its markup-defined content.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
namespace Runner
{
    public partial class HelpPage : PhoneApplicationPage
    {
        public HelpPage()
        {
            InitializeComponent();
        }
    }
}
