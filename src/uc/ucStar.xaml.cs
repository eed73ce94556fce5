/*
 * Visual control for a star. It pulses while waiting to be collected and plays a collected
 * animation when GotIt is called.
 */
using System.Windows;
using System.Windows.Controls;
using Runner.Logic;

namespace Runner.uc
{
    public partial class ucStar : UserControl
    {
        public ucStar()
        {
            InitializeComponent();
            sbPulse.Begin();
        }

        /// <summary>
        /// Stops both animations, then shows a pulsing star only when Controller.level is a normal
        /// level. It is hidden otherwise, so Controller.level must be set before this is called.
        /// </summary>
        public void ReInit()
        {
            sbGotIt.Stop();
            sbPulse.Stop();
            if (Controller.level.IsNormal)
            {
                sbPulse.Begin();
                Visibility = Visibility.Visible;
            }
            else
                Visibility = Visibility.Collapsed;
        }

        public void GotIt()
        {
            sbPulse.Stop();
            sbGotIt.Begin();
        }
    }
}
