// Stand-in for the phone runtime's System.Windows: plain state, with no layout, drawing or
// animation timing. Only the types and members that src/ and its XAML use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Phone.Controls;

namespace System.Windows
{
    public enum Visibility { Visible, Collapsed }
    public enum HorizontalAlignment { Left, Center, Right, Stretch }
    public enum VerticalAlignment { Top, Center, Bottom, Stretch }

    public record struct Point(double X, double Y);
    public record struct Rect(double X, double Y, double Width, double Height);

    public record struct Thickness(double Left, double Top, double Right, double Bottom)
    {
        /// <summary>XAML's "all", "left-right,top-bottom" or "left,top,right,bottom".</summary>
        public Thickness(string text) : this(0, 0, 0, 0)
        {
            double[] v = Array.ConvertAll(text.Split(','), p => double.Parse(p, CultureInfo.InvariantCulture));
            (Left, Top, Right, Bottom) = v.Length == 1 ? (v[0], v[0], v[0], v[0]) : v.Length == 2 ? (v[0], v[1], v[0], v[1]) : (v[0], v[1], v[2], v[3]);
        }
    }

    public class PropertyPath
    {
        public PropertyPath(string path) { Path = path; }
        public string Path { get; }
    }

    public class RoutedEventArgs : EventArgs { }
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class DependencyObject
    {
        /// <summary>Attached values such as "Canvas.Left", set through Owner.SetProp.</summary>
        internal readonly Dictionary<string, object> Attached = new Dictionary<string, object>();
    }

    public class UIElement : DependencyObject
    {
        public Visibility Visibility { get; set; }
        public double Opacity { get; set; } = 1;
        public Transform RenderTransform { get; set; }
        public event EventHandler<GestureEventArgs> Tap;
        public event EventHandler<GestureEventArgs> DoubleTap;

        /// <summary>Raises Tap or DoubleTap on this element, then on each of its parents, as the phone bubbles them.</summary>
        internal void RaiseTap(bool isDouble)
        {
            // Every handler up to the root runs, because this stub's GestureEventArgs has no
            // Handled, so a handler cannot stop the bubbling as it can on the phone.
            for (UIElement e = this; e != null; e = (e as FrameworkElement)?.Parent as UIElement)
                (isDouble ? e.DoubleTap : e.Tap)?.Invoke(e, new GestureEventArgs());
        }
    }

    public class FrameworkElement : UIElement
    {
        /// <summary>The x:Names of the XAML that this element was loaded from, when it is its root.</summary>
        internal Dictionary<string, object> NameScope;

        public string Name { get; set; }
        public double Width { get; set; } = double.NaN;
        public double Height { get; set; } = double.NaN;
        public Thickness Margin { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }
        public DependencyObject Parent { get; internal set; }
        public ResourceDictionary Resources { get; } = new ResourceDictionary();

        public object FindName(string name)
        {
            for (FrameworkElement e = this; e != null; e = e.Parent as FrameworkElement)
                if (e.NameScope != null && e.NameScope.TryGetValue(name, out object found))
                    return found;
            return null;
        }
    }

    public class ResourceDictionary : Dictionary<object, object> { }

    public class Application
    {
        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }
        public UIElement RootVisual { get; set; }
        public List<object> ApplicationLifetimeObjects { get; } = new List<object>();

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            Xaml.Load(component, resourceLocator);
        }
    }
}

namespace System.Windows.Input
{
    public class GestureEventArgs : RoutedEventArgs { }
}

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs
    {
        internal NavigationEventArgs(Uri uri) { Uri = uri; }
        public Uri Uri { get; }
    }

    public class NavigatingCancelEventArgs : EventArgs { }
    public delegate void NavigatedEventHandler(object sender, NavigationEventArgs e);

    public sealed class NavigationService
    {
        private readonly PhoneApplicationFrame frame;

        internal NavigationService(PhoneApplicationFrame frame) { this.frame = frame; }

        public bool Navigate(Uri source) { return frame.Navigate(source); }
        public void GoBack() { frame.GoBack(); }
    }
}
