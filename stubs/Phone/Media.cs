// Stand-in for the phone runtime's System.Windows.Media, Imaging and Animation: colours, brushes,
// transforms and bitmaps as plain state. A storyboard has no timing: Begin sets each animation's
// end value at once and Stop puts the values it replaced back.
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace System.Windows.Media
{
    public enum Stretch { None, Fill, Uniform, UniformToFill }

    public record struct Color(byte A, byte R, byte G, byte B)
    {
        public static Color FromArgb(byte a, byte r, byte g, byte b) { return new Color(a, r, g, b); }
    }

    public static class Colors
    {
        public static Color Black { get; } = new Color(255, 0, 0, 0);
        public static Color White { get; } = new Color(255, 255, 255, 255);
        public static Color Transparent { get; } = new Color(0, 255, 255, 255);
    }

    public abstract class Brush { }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color) { Color = color; }
        public Color Color { get; }
    }

    public class FontFamily
    {
        public FontFamily(string familyName) { Source = familyName; }
        public string Source { get; }
    }

    public abstract class ImageSource { }
    public abstract class Transform { }

    public class TranslateTransform : Transform
    {
        public double X { get; set; }
        public double Y { get; set; }
    }

    public static class CompositionTarget
    {
        /// <summary>Raised by the host once a frame.</summary>
        public static event EventHandler Rendering;

        internal static void RaiseRendering() { Rendering?.Invoke(null, EventArgs.Empty); }
    }
}

namespace System.Windows.Media.Imaging
{
    public abstract class BitmapSource : ImageSource
    {
        public int PixelWidth { get; protected set; }
        public int PixelHeight { get; protected set; }
    }

    public class BitmapImage : BitmapSource
    {
        public BitmapImage(Uri uriSource) { UriSource = uriSource; }
        public Uri UriSource { get; }
    }

    public class WriteableBitmap : BitmapSource
    {
        /// <summary>Non-premultiplied ARGB, row by row.</summary>
        internal int[] Pixels;

        public WriteableBitmap(int pixelWidth, int pixelHeight)
        {
            PixelWidth = pixelWidth;
            PixelHeight = pixelHeight;
            Pixels = new int[pixelWidth * pixelHeight];
        }

        /// <summary>The renderer's stand-in: a blank bitmap the element's size.</summary>
        public WriteableBitmap(UIElement element, Transform transform)
            : this(Size(((FrameworkElement)element).Width), Size(((FrameworkElement)element).Height)) { }

        private static int Size(double length) { return double.IsNaN(length) ? 0 : (int)length; }

        public void Invalidate() { }
    }
}

namespace System.Windows.Media.Animation
{
    public record struct Duration(TimeSpan TimeSpan)
    {
        /// <summary>
        /// Only a time span parses; XAML's "Automatic" and "Forever" make TimeSpan.Parse throw
        /// here, though Silverlight accepts them.
        /// </summary>
        public Duration(string text) : this(TimeSpan.Parse(text, CultureInfo.InvariantCulture)) { }
    }

    /// <summary>"Forever" or a count such as "3x".</summary>
    public record struct RepeatBehavior(string Text);

    public class Timeline : DependencyObject
    {
        public Duration Duration { get; set; }
        public bool AutoReverse { get; set; }
        public RepeatBehavior RepeatBehavior { get; set; }
    }

    public class DoubleAnimation : Timeline
    {
        public double? To { get; set; }
    }

    public class Storyboard : Timeline
    {
        /// <summary>The x:Names of the XAML the storyboard was loaded from.</summary>
        internal Dictionary<string, object> Scope;
        private readonly Dictionary<DoubleAnimation, object> replaced = new Dictionary<DoubleAnimation, object>();

        public List<Timeline> Children { get; } = new List<Timeline>();

        public static void SetTargetName(Timeline element, string name) { element.Attached["Storyboard.TargetName"] = name; }
        public static void SetTargetProperty(Timeline element, PropertyPath path) { element.Attached["Storyboard.TargetProperty"] = path; }

        public void Begin()
        {
            // Duration, AutoReverse and RepeatBehavior are never read, so every animation ends at
            // To, where on the phone a reversing one ends back at its start and a Forever one
            // keeps running. A child that is not a DoubleAnimation, or one with no To, throws
            // here, unlike Silverlight, which runs other timelines too.
            foreach (DoubleAnimation animation in Children)
            {
                (object target, PropertyInfo property) = Target(animation);
                if (!replaced.ContainsKey(animation))
                    replaced[animation] = property.GetValue(target);
                property.SetValue(target, animation.To.Value);
            }
        }

        public void Stop()
        {
            foreach (KeyValuePair<DoubleAnimation, object> old in replaced)
            {
                (object target, PropertyInfo property) = Target(old.Key);
                property.SetValue(target, old.Value);
            }
            replaced.Clear();
        }

        private (object, PropertyInfo) Target(Timeline animation)
        {
            object target = Scope[(string)animation.Attached["Storyboard.TargetName"]];
            return (target, target.GetType().GetProperty(((PropertyPath)animation.Attached["Storyboard.TargetProperty"]).Path));
        }
    }
}

namespace System.Windows.Media.Effects
{
    /// <summary>Only for src/'s using of this namespace.</summary>
    internal static class Placeholder { }
}
