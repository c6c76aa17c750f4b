// The start, a stand-in for the phone itself: it reads the app's manifest, creates App, raises
// Launching and opens the start page, then takes one command a line (see README.md) and prints the
// screen after each. The app does all the rest.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using BatteryStatus;
using CSharp___DllImport.Phone;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Scheduler;
using Microsoft.Phone.Shell;

var phone = new PhoneHost.Phone();
Console.WriteLine(phone.Screen());
string line;
while ((line = Console.ReadLine()) != null && phone.Do(line.Trim()))
    Console.WriteLine(phone.Screen());

namespace PhoneHost
{
    public class Phone
    {
        private static readonly XNamespace Deployment = "http://schemas.microsoft.com/windowsphone/2009/deployment";
        private readonly XElement manifest;

        public Phone()
        {
            using (var stream = typeof(App).Assembly.GetManifestResourceStream("WMAppManifest.xml"))
                manifest = XElement.Load(stream);
            App = new App();
            PhoneApplicationService.Current.Launch();
            App.RootFrame.Navigate(new Uri("/" + (string)manifest.Descendants(Deployment + "DefaultTask").Single().Attribute("NavigationPage"), UriKind.Relative));
        }

        public App App { get; }

        /// <summary>
        /// The page on the screen: the content of the app's root visual.
        /// </summary>
        public PhoneApplicationPage Page => (PhoneApplicationPage)((ContentControl)App.RootVisual).Content;

        /// <summary>
        /// Carries out one command; false when the app has closed.
        /// </summary>
        public bool Do(string command)
        {
            string[] words = command.Split(' ', 2);
            string argument = words.Length > 1 ? words[1] : "";
            string[] battery = argument.Split(' ');
            try
            {
                if (words[0] == "tap")
                    Tap(argument);
                else if (words[0] == "pick")
                    Pick(argument);
                else if (words[0] == "back" && !App.RootFrame.CanGoBack)
                {
                    PhoneApplicationService.Current.Close();
                    Console.WriteLine("the app closed");
                    return false;
                }
                else if (words[0] == "back")
                    App.RootFrame.GoBack();
                else if (words[0] == "rotate" && Enum.TryParse(argument, out PageOrientation orientation))
                {
                    // A page turns only to the orientations it supports.
                    if (orientation == PageOrientation.Portrait || Page.SupportedOrientations == SupportedPageOrientation.PortraitOrLandscape)
                        Page.Orientation = orientation;
                }
                else if (words[0] == "battery" && battery.Length == 2 && int.TryParse(battery[0], out int percent))
                    Battery.Set(percent, battery[1] == "on");
                else if (words[0] == "agent")
                    RunAgent();
                else if (words[0] == "tile")
                    Console.WriteLine(ShellTile.ActiveTiles.First());
                else
                    Console.WriteLine("commands: tap TEXT, pick TEXT, back, rotate LandscapeLeft|LandscapeRight|Portrait, battery PERCENT on|off, agent, tile");
            }
            catch (Exception e)
            {
                // As on a phone, an exception that no handler of the app handles closes it.
                if (!App.ReportUnhandledException(e))
                {
                    Console.WriteLine("the app stopped: " + e);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Runs the agent that the manifest names for each registered periodic task, as the phone
        /// does when the task comes due.
        /// </summary>
        public void RunAgent()
        {
            XElement agent = manifest.Descendants(Deployment + "BackgroundServiceAgent").Single();
            Type type = Assembly.Load((string)agent.Attribute("Source")).GetType((string)agent.Attribute("Type"), true);
            foreach (PeriodicTask task in ScheduledActionService.GetActions<PeriodicTask>())
                ((ScheduledTaskAgent)Activator.CreateInstance(type)).Run(task);
        }

        private void Tap(string text)
        {
            ApplicationBar bar = Page.ApplicationBar;
            IEnumerable<ApplicationBarMenuItem> items = bar == null || !bar.IsVisible ? new ApplicationBarMenuItem[0] : bar.IsMenuEnabled ? bar.Buttons.Concat(bar.MenuItems) : bar.Buttons;
            ApplicationBarMenuItem item = items.FirstOrDefault(i => i.Text == text);
            if (item != null)
            {
                item.Tap();
                return;
            }
            foreach (FrameworkElement element in Visible(Page))
            {
                if (element is HyperlinkButton link && (string)link.Content == text)
                {
                    link.Tap();
                    return;
                }
                if (element is ToggleSwitch toggle && (string)toggle.Header == text && toggle.IsEnabled)
                {
                    toggle.IsChecked = toggle.IsChecked != true;
                    return;
                }
            }
            Console.WriteLine("nothing to tap: " + text);
        }

        private void Pick(string text)
        {
            foreach (ListPicker picker in Visible(Page).OfType<ListPicker>())
            {
                int index = picker.ItemsSource.Cast<object>().ToList().FindIndex(item => item.ToString() == text);
                if (index >= 0)
                {
                    picker.SelectedIndex = index;
                    return;
                }
            }
            Console.WriteLine("nothing to pick: " + text);
        }

        /// <summary>
        /// The elements a person sees, in order: panels and content controls are looked into, and
        /// collapsed elements left out.
        /// </summary>
        private static IEnumerable<FrameworkElement> Visible(FrameworkElement element)
        {
            if (element.Visibility == Visibility.Collapsed)
                return Enumerable.Empty<FrameworkElement>();
            if (element is Panel panel)
                return panel.Children.SelectMany(Visible);
            if (element is ContentControl control && control.Content is FrameworkElement content)
                return Visible(content);
            return new[] { element };
        }

        public string Screen()
        {
            var lines = new List<string> { "---- " + Page.GetType().Name + ", " + Page.Orientation };
            lines.AddRange(Visible(Page).Select(element => element.ToString()).Where(text => text.Length > 0));
            ApplicationBar bar = Page.ApplicationBar;
            if (bar != null && bar.IsVisible)
            {
                lines.Add("app bar: " + string.Join("  ", bar.Buttons.Select(b => "[" + b.Text + "]")));
                if (bar.IsMenuEnabled)
                    lines.Add("menu: " + string.Join("  ", bar.MenuItems.Select(i => "[" + i.Text + "]")));
            }
            return string.Join(Environment.NewLine, lines);
        }
    }
}
