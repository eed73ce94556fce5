// Stand-in for Microsoft.Phone: the page and the frame's navigation and back stack, the
// application service's four lifetime events, and the system tray setting.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace Microsoft.Phone.Controls
{
    public enum SupportedPageOrientation { Portrait, Landscape, PortraitOrLandscape }
    public enum PageOrientation { None, Portrait, Landscape }

    public class PhoneApplicationPage : Page
    {
        public SupportedPageOrientation SupportedOrientations { get; set; }
        public PageOrientation Orientation { get; set; }
    }

    public class PhoneApplicationFrame : ContentControl
    {
        private readonly Stack<PhoneApplicationPage> backStack = new Stack<PhoneApplicationPage>();

        public event NavigatedEventHandler Navigated;

        public bool CanGoBack { get { return backStack.Count > 0; } }

        /// <summary>Creates the page that the XAML's x:Class names and shows it.</summary>
        public bool Navigate(Uri source)
        {
            PhoneApplicationPage old = Content as PhoneApplicationPage;
            if (old != null)
                old.NavigatingFrom();
            PhoneApplicationPage page = (PhoneApplicationPage)Xaml.CreatePage(source);
            if (old != null)
                backStack.Push(old);
            Show(page, source);
            // This is always true, because NavigatingCancelEventArgs has no Cancel in this stub,
            // so a page cannot stop a navigation as it can on the phone.
            return true;
        }

        public void GoBack()
        {
            ((PhoneApplicationPage)Content).NavigatingFrom();
            // No URI is passed, so the page's NavigationEventArgs.Uri is null after going back,
            // where the phone gives the page's own URI.
            Show(backStack.Pop(), null);
        }

        /// <summary>The app leaves the foreground: the page is navigated from.</summary>
        internal void Leave() { ((PhoneApplicationPage)Content).NavigatingFrom(); }

        /// <summary>The app comes back: the page is navigated to again.</summary>
        internal void Return() { ((PhoneApplicationPage)Content).NavigatedTo(new NavigationEventArgs(null)); }

        private void Show(PhoneApplicationPage page, Uri source)
        {
            page.NavigationService = new NavigationService(this);
            Content = page;
            NavigationEventArgs e = new NavigationEventArgs(source);
            page.NavigatedTo(e);
            Navigated?.Invoke(this, e);
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public class LaunchingEventArgs : EventArgs { }
    public class ClosingEventArgs : EventArgs { }
    /// <summary>
    /// This has no IsApplicationInstancePreserved, which the phone's ActivatedEventArgs carries.
    /// </summary>
    public class ActivatedEventArgs : EventArgs { }
    public class DeactivatedEventArgs : EventArgs { }

    public class PhoneApplicationService
    {
        public PhoneApplicationService() { Current = this; }

        public static PhoneApplicationService Current { get; private set; }

        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ClosingEventArgs> Closing;
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;

        internal void RaiseLaunching() { Launching?.Invoke(this, new LaunchingEventArgs()); }
        internal void RaiseClosing() { Closing?.Invoke(this, new ClosingEventArgs()); }
        internal void RaiseActivated() { Activated?.Invoke(this, new ActivatedEventArgs()); }
        internal void RaiseDeactivated() { Deactivated?.Invoke(this, new DeactivatedEventArgs()); }
    }

    public static class SystemTray
    {
        public static void SetIsVisible(DependencyObject element, bool isVisible) { element.Attached["SystemTray.IsVisible"] = isVisible; }
    }
}

// Only for src/'s usings of these namespaces.
namespace Microsoft.Phone.Info { internal static class Placeholder { } }
namespace Microsoft.Phone.Notification { internal static class Placeholder { } }
namespace Microsoft.Devices { internal static class Placeholder { } }
