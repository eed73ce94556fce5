// The host: does the phone's part for the app built from src/. It creates App, raises Launching,
// navigates to the start page of WMAppManifest.xml, then reads typed lines until input ends:
//   tap NAME, doubletap NAME, click NAME  (NAME/i/j walks down the children from a named element)
//   tick MS                                (a Rendering about every 16 ms of real time, for MS ms)
//   back, deactivate, activate, quit
// After each line it prints the screen as text: the page, then its visible images, texts and
// buttons, with their positions where a Canvas or a translation places them; the parts of one of
// the app's own controls share a line.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Runner;

namespace PhoneHost
{
    public static class Program
    {
        public static void Main()
        {
            App app = new App();
            PhoneApplicationService service = PhoneApplicationService.Current;
            PhoneApplicationFrame frame = app.RootFrame;
            service.RaiseLaunching();
            XElement manifest = XElement.Load(Path.Combine(AppContext.BaseDirectory, "Properties", "WMAppManifest.xml"));
            frame.Navigate(new Uri("/" + manifest.Descendants("DefaultTask").First().Attribute("NavigationPage").Value, UriKind.Relative));
            Console.Write(Screen(frame));
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
                string command = words.Length > 0 ? words[0] : "";
                if (command == "quit" || command == "back" && !frame.CanGoBack)
                {
                    service.RaiseClosing();
                    return;
                }
                if (command == "back")
                    frame.GoBack();
                else if (command == "deactivate")
                {
                    frame.Leave();
                    service.RaiseDeactivated();
                }
                else if (command == "activate")
                {
                    // The same App and page instances come back, as in fast app switching; the
                    // host never tombstones the app and builds it again.
                    service.RaiseActivated();
                    frame.Return();
                }
                else if (command == "tick" && words.Length == 2 && int.TryParse(words[1], out int ms))
                    Tick(ms);
                else if ((command == "tap" || command == "doubletap" || command == "click") && words.Length == 2)
                    Touch(frame, command, words[1]);
                else
                    Console.WriteLine("unknown command: " + line);
                Console.Write(Screen(frame));
            }
        }

        private static void Tick(int ms)
        {
            Stopwatch clock = Stopwatch.StartNew();
            // Each frame costs Thread.Sleep(16) plus the handlers' own time, so slow handlers get
            // fewer Rendering events in a tick than the phone's display rate would give.
            while (clock.ElapsedMilliseconds < ms)
            {
                Thread.Sleep(16);
                CompositionTarget.RaiseRendering();
            }
        }

        /// <summary>A double tap raises Tap, then DoubleTap.</summary>
        private static void Touch(PhoneApplicationFrame frame, string command, string path)
        {
            string[] steps = path.Split('/');
            // Unlike the phone, which hit-tests a point on the screen, this host picks the element
            // by name and child index, so an element covered by another still receives the touch.
            UIElement element = Find((UIElement)frame.Content, steps[0]);
            for (int i = 1; element != null && i < steps.Length; i++)
                element = int.TryParse(steps[i], out int index) ? Children(element).ElementAtOrDefault(index) : null;
            if (element == null)
            {
                Console.WriteLine("no element " + path);
                return;
            }
            for (DependencyObject e = element; e != null; e = ((FrameworkElement)e).Parent)
                if (((UIElement)e).Visibility == Visibility.Collapsed)
                {
                    Console.WriteLine("not shown: " + path);
                    return;
                }
            if (command == "click")
            {
                if (element is Button button)
                    button.RaiseClick();
                else
                    Console.WriteLine("not a button: " + path);
                return;
            }
            element.RaiseTap(false);
            if (command == "doubletap")
                element.RaiseTap(true);
        }

        private static UIElement Find(UIElement element, string name)
        {
            if (((FrameworkElement)element).Name == name)
                return element;
            return Children(element).Select(child => Find(child, name)).FirstOrDefault(found => found != null);
        }

        private static IEnumerable<UIElement> Children(UIElement element)
        {
            if (element is Panel panel)
                return panel.Children;
            object content = element is UserControl control ? control.Content : (element as ContentControl)?.Content;
            return content is UIElement child ? new[] { child } : new UIElement[0];
        }

        private static string Screen(PhoneApplicationFrame frame)
        {
            StringBuilder text = new StringBuilder("[" + frame.Content.GetType().Name + "]\n");
            Walk(((UserControl)frame.Content).Content, 0, 0, false, null, text);
            return text.Append('\n').ToString();
        }

        /// <summary>group collects the parts of the nearest of the app's own controls.</summary>
        private static void Walk(UIElement element, double x, double y, bool placed, List<string> group, StringBuilder text)
        {
            if (element.Visibility == Visibility.Collapsed || element.Opacity == 0)
                return;
            if (element.Attached.TryGetValue("Canvas.Left", out object left))
                (x, placed) = (x + (double)left, true);
            if (element.Attached.TryGetValue("Canvas.Top", out object top))
                (y, placed) = (y + (double)top, true);
            if (element.RenderTransform is TranslateTransform move)
                (x, y, placed) = (x + move.X, y + move.Y, true);
            string name = ((FrameworkElement)element).Name;
            string label = (name == null ? "" : name + " ") + "{0}" + (placed ? FormattableString.Invariant($" at {x:0},{y:0}") : "");
            bool own = element.GetType().Assembly == typeof(App).Assembly;
            if (own)
                group = new List<string>();
            string part = element is TextBlock block ? "\"" + block.Text?.Replace("\n", " / ") + "\""
                : element is Image image ? Source(image.Source)
                : element is Button button ? "button \"" + button.Content + "\"" : null;
            if (part != null && group == null)
                text.AppendLine(string.Format(label, part));
            else if (part != null && (group.Count == 0 || group[group.Count - 1] != part || part[0] != '"'))
                group.Add(part);
            foreach (UIElement child in Children(element))
                Walk(child, x, y, placed, group, text);
            if (own && group.Count > 0)
                text.AppendLine(element.GetType().Name + " " + string.Format(label, string.Join(" ", group)).TrimEnd());
        }

        private static string Source(ImageSource source)
        {
            if (source is BitmapImage image)
                return Path.GetFileNameWithoutExtension(image.UriSource.OriginalString);
            return source is WriteableBitmap bitmap ? "bitmap " + bitmap.PixelWidth + "x" + bitmap.PixelHeight : "none";
        }
    }
}
