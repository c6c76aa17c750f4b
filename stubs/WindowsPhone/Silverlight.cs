// Stand-in for the Silverlight runtime of the phone (System.Windows, System.Windows.Controls): the
// application object, the element tree that the app's XAML builds, and the plain controls it names.
// Nothing is drawn: the phone host shows each element through its ToString().
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace System.Windows
{
    public class Application
    {
        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }
        public FrameworkElement RootVisual { get; set; }
        public SilverlightHost Host { get; } = new SilverlightHost();
        public List<object> ApplicationLifetimeObjects { get; } = new List<object>();
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        /// <summary>
        /// Builds the element tree of the XAML file that the uri names ("/Assembly;component/File.xaml")
        /// into the component.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XamlLoader.Load(component, resourceLocator);
        }

        /// <summary>
        /// Called by the phone host for an exception the app did not catch; true when a handler handled it.
        /// </summary>
        public bool ReportUnhandledException(Exception exception)
        {
            var args = new ApplicationUnhandledExceptionEventArgs(exception);
            UnhandledException?.Invoke(this, args);
            return args.Handled;
        }
    }

    public class SilverlightHost
    {
        public HostSettings Settings { get; } = new HostSettings();
    }

    public class HostSettings
    {
        public bool EnableFrameRateCounter { get; set; }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception exception)
        {
            ExceptionObject = exception;
        }

        public Exception ExceptionObject { get; }
        public bool Handled { get; set; }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public enum Visibility
    {
        Visible,
        Collapsed
    }

    public record struct Thickness(double Left, double Top, double Right, double Bottom)
    {
        public override string ToString() => Left + "," + Top + "," + Right + "," + Bottom;
    }

    public class DataTemplate
    {
    }

    public static class MessageBox
    {
        public static void Show(string messageBoxText)
        {
            Console.WriteLine("message: " + messageBoxText);
        }
    }

    public class FrameworkElement
    {
        private readonly Dictionary<string, object> names = new Dictionary<string, object>();
        internal readonly List<Action<object>> Bindings = new List<Action<object>>();
        private object dataContext;

        public Visibility Visibility { get; set; }
        public Thickness Margin { get; set; }
        public event EventHandler<RoutedEventArgs> Loaded;

        /// <summary>
        /// Setting it applies the {Binding} values of the XAML that this element was loaded from.
        /// </summary>
        public object DataContext
        {
            get { return dataContext; }
            set
            {
                dataContext = value;
                foreach (Action<object> binding in Bindings)
                    binding(value);
            }
        }

        public object FindName(string name)
        {
            names.TryGetValue(name, out object element);
            return element;
        }

        internal void RegisterName(string name, object element)
        {
            names[name] = element;
        }

        /// <summary>
        /// Raises Loaded on this element and then on each element its XAML named.
        /// </summary>
        internal void RaiseLoaded()
        {
            Loaded?.Invoke(this, new RoutedEventArgs());
            foreach (FrameworkElement element in names.Values.OfType<FrameworkElement>())
                element.Loaded?.Invoke(element, new RoutedEventArgs());
        }
    }
}

namespace System.Windows.Controls
{
    public class Panel : FrameworkElement
    {
        public List<FrameworkElement> Children { get; } = new List<FrameworkElement>();
    }

    public class Grid : Panel
    {
        public List<RowDefinition> RowDefinitions { get; } = new List<RowDefinition>();
    }

    public class RowDefinition
    {
    }

    public class StackPanel : Panel
    {
    }

    public class ContentControl : FrameworkElement
    {
        public object Content { get; set; }
    }

    public class ScrollViewer : ContentControl
    {
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }

        public override string ToString() => Text ?? "";
    }

    public class HyperlinkButton : ContentControl
    {
        public event EventHandler<RoutedEventArgs> Click;

        /// <summary>
        /// Called by the phone host when a person taps the link.
        /// </summary>
        public void Tap()
        {
            Click?.Invoke(this, new RoutedEventArgs());
        }

        public override string ToString() => "<" + Content + ">";
    }

    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    public class SelectionChangedEventArgs : RoutedEventArgs
    {
    }
}
