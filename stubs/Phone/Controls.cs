// Stand-in for the phone runtime's System.Windows.Controls: elements hold their state and their
// children; nothing is measured or drawn.
using System.Collections.ObjectModel;
using System.Windows.Media;
using System.Windows.Navigation;

namespace System.Windows.Controls
{
    public enum Orientation { Vertical, Horizontal }

    public class UIElementCollection : Collection<UIElement>
    {
        private readonly DependencyObject owner;

        internal UIElementCollection(DependencyObject owner) { this.owner = owner; }

        /// <summary>
        /// Unlike Silverlight, which throws when an element already has a parent, this stub just
        /// sets the new parent; removing an item leaves its Parent set, where Silverlight clears
        /// it.
        /// </summary>
        protected override void InsertItem(int index, UIElement item)
        {
            ((FrameworkElement)item).Parent = owner;
            base.InsertItem(index, item);
        }
    }

    public class Panel : FrameworkElement
    {
        public Panel() { Children = new UIElementCollection(this); }

        public Brush Background { get; set; }
        public UIElementCollection Children { get; }
    }

    public class Grid : Panel { }

    public class StackPanel : Panel
    {
        public Orientation Orientation { get; set; }
    }

    public class Canvas : Panel
    {
        public static void SetLeft(UIElement element, double length) { element.Attached["Canvas.Left"] = length; }
        public static void SetTop(UIElement element, double length) { element.Attached["Canvas.Top"] = length; }
    }

    public class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }
        public Stretch Stretch { get; set; }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
        public double FontSize { get; set; }
        public FontFamily FontFamily { get; set; }
        public Brush Foreground { get; set; }
    }

    public class Control : FrameworkElement { }

    public class ContentControl : Control
    {
        private object content;

        public object Content
        {
            get { return content; }
            set
            {
                content = value;
                if (value is FrameworkElement child)
                    child.Parent = this;
            }
        }
    }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;

        internal void RaiseClick() { Click?.Invoke(this, new RoutedEventArgs()); }
    }

    public class UserControl : Control
    {
        private UIElement content;

        public UIElement Content
        {
            get { return content; }
            set
            {
                content = value;
                ((FrameworkElement)value).Parent = this;
            }
        }
    }

    public class Page : UserControl
    {
        public NavigationService NavigationService { get; internal set; }

        /// <summary>
        /// This Page has no OnNavigatedFrom, unlike Silverlight's, so only OnNavigatingFrom runs
        /// when a page is left.
        /// </summary>
        protected virtual void OnNavigatedTo(NavigationEventArgs e) { }
        protected virtual void OnNavigatingFrom(NavigatingCancelEventArgs e) { }

        internal void NavigatedTo(NavigationEventArgs e) { OnNavigatedTo(e); }
        internal void NavigatingFrom() { OnNavigatingFrom(new NavigatingCancelEventArgs()); }
    }
}
