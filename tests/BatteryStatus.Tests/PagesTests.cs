/*
 * Drives the app through the PhoneHost Phone as a person would, with text commands given to Do,
 * such as tapping a button or switch by its text, picking a list item, rotating or going back.
 * Each test then checks the current page's named elements, the saved settings, the history file in
 * isolated storage, the scheduled task named "Battery Status" and the tile. Assigning a new Phone
 * relaunches the app over whatever state the earlier steps left.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using AmCharts.Windows.QuickCharts;
using CSharp___DllImport.Phone;
using Helpers;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Scheduler;
using PhoneHost;
using Xunit;

namespace BatteryStatus.Tests
{
    /// <summary>
    /// The app's jobs, done as a person does them on the phone that the host plays.
    /// </summary>
    public class PagesTests : PhoneTest
    {
        /// <summary>
        /// Reassigned by tests to relaunch the app; later steps and Element act on the newest one.
        /// </summary>
        private Phone phone;

        /// <summary>
        /// Launches the app on the fresh phone that the base class sets up.
        /// </summary>
        public PagesTests()
        {
            phone = new Phone();
        }

        /// <summary>
        /// Looks up on whichever page is current, so it must follow the navigation that shows that
        /// page; a name whose element is of another type throws on the cast.
        /// </summary>
        private T Element<T>(string name) => (T)phone.Page.FindName(name);

        /// <summary>
        /// Texts of the current page's app bar buttons in order; the tests use it to see whether
        /// the history button is offered.
        /// </summary>
        private IEnumerable<string> Buttons => phone.Page.ApplicationBar.Buttons.Select(b => b.Text);

        /// <summary>
        /// Starts and ends on the main page; it relies on the live tile being on, since the history
        /// switch is disabled while the tile is off.
        /// </summary>
        private void KeepHistory()
        {
            phone.Do("tap settings");
            phone.Do("tap Keep history");
            phone.Do("tap save");
        }

        [Fact]
        public void FirstLaunchShowsTheChargeAndSetsUpSettingsHistoryTaskAndTile()
        {
            Assert.IsType<MainPage>(phone.Page);
            Assert.Equal("47%", Element<TextBlock>("textBlockPercent").Text);
            Assert.Equal("discharging", Element<TextBlock>("textBlockCharging").Text);
            var settings = IsolatedStorageSettings.ApplicationSettings;
            // A first launch writes init true, keepHistory false and charging true.
            Assert.Equal(new object[] { true, false, true }, new[] { settings["init"], settings["keepHistory"], settings["charging"] });
            Assert.Empty(HistoryHelper.readHistoryFile());
            Assert.NotNull(ScheduledActionService.Find("Battery Status"));
            Assert.Equal("Battery at 47%", Tile.Title);
        }

        [Fact]
        public void ALaunchRegistersAnExpiredTaskAgainUnlessTheLiveTileIsOff()
        {
            // As when the task has expired after its 14 days.
            ScheduledActionService.Remove("Battery Status");
            // Relaunching finds the task missing and registers it again.
            phone = new Phone();
            Assert.NotNull(ScheduledActionService.Find("Battery Status"));

            phone.Do("tap settings");
            phone.Do("tap Live tile");
            phone.Do("tap save");
            // With the live tile saved as off, this launch leaves the task unregistered.
            phone = new Phone();
            Assert.Null(ScheduledActionService.Find("Battery Status"));
        }

        [Fact]
        public void WithBackgroundTasksTurnedOffTheAppStillStartsAndSaves()
        {
            // The scheduler now refuses tasks, and clearing the settings makes the next launch a
            // first launch again, since the constructor has already launched once.
            ScheduledActionService.Disabled = true;
            IsolatedStorageSettings.ApplicationSettings.Clear();
            phone = new Phone();
            Assert.IsType<MainPage>(phone.Page);

            phone.Do("tap settings");
            phone.Do("tap Show charging state");
            // The save tap must report true and return to the main page even though no task can be
            // registered.
            Assert.True(phone.Do("tap save"));
            Assert.IsType<MainPage>(phone.Page);
            // Charging was true after the first launch; the one tap on Show charging state turns
            // it to false.
            Assert.Equal(false, IsolatedStorageSettings.ApplicationSettings["charging"]);
        }

        [Fact]
        public void SavedSettingsTurnHistoryAndTheLiveTileOnAndOff()
        {
            phone.Do("tap settings");
            // The live tile shows on because the first launch registered the task; history shows
            // off because keepHistory is false.
            Assert.True(Element<ToggleSwitch>("toggleSwitchLiveTile").IsChecked);
            Assert.False(Element<ToggleSwitch>("toggleSwitchLog").IsChecked);
            phone.Do("tap Keep history");
            phone.Do("tap save");
            Assert.IsType<MainPage>(phone.Page);
            Assert.Equal(new[] { "settings", "history" }, Buttons);

            phone.Do("tap settings");
            // Turning the live tile off unchecks and disables the history switch, so history
            // cannot stay kept without the tile.
            phone.Do("tap Live tile");
            var log = Element<ToggleSwitch>("toggleSwitchLog");
            Assert.False(log.IsChecked);
            Assert.False(log.IsEnabled);
            phone.Do("tap save");
            Assert.Null(ScheduledActionService.Find("Battery Status"));
            // With history no longer kept, the main page drops its history button.
            Assert.Equal(new[] { "settings" }, Buttons);

            // Opened again, the page finds no task: the live tile shows off and history stays locked.
            phone.Do("tap settings");
            Assert.False(Element<ToggleSwitch>("toggleSwitchLiveTile").IsChecked);
            Assert.False(Element<ToggleSwitch>("toggleSwitchLog").IsEnabled);
        }

        [Fact]
        public void CancelKeepsTheSettingsAndChargingStateOffEmptiesItsText()
        {
            phone.Do("tap settings");
            phone.Do("tap Show charging state");
            phone.Do("tap cancel");
            Assert.Equal(true, IsolatedStorageSettings.ApplicationSettings["charging"]);
            // Cancel neither saves nor changes the main page's text.
            Assert.Equal("discharging", Element<TextBlock>("textBlockCharging").Text);

            phone.Do("tap settings");
            phone.Do("tap Show charging state");
            phone.Do("tap save");
            // With charging state off, the text is empty rather than "charging" or "discharging".
            Assert.Equal("", Element<TextBlock>("textBlockCharging").Text);
        }

        [Fact]
        public void HistoryShowsTheNewestDayFirstPicksADayAndClears()
        {
            KeepHistory();
            // Written after KeepHistory so the page reads exactly these two days, stored oldest
            // first.
            HistoryHelper.writeHistoryFile(new List<HistoryDay> { Day("1/1/2026", 90, 80), Day("1/2/2026", 60) });
            phone.Do("tap history");
            var picker = Element<ListPicker>("listPicker1");
            var chart = Element<SerialChart>("chart");
            Func<IEnumerable<int>> charges = () => chart.DataSource.Cast<PData>().Select(point => point.value);
            // The picker lists the days newest first, the reverse of the file's order.
            Assert.Equal(new[] { "1/2/2026", "1/1/2026" }, picker.ItemsSource.Cast<object>().Select(day => day.ToString()));
            // The picker selects its first item when given its items, so the chart opens on the
            // newest day, whose one charge is 60.
            Assert.Equal(new[] { 60 }, charges());

            // Picks by the item's shown text, which for a day is its date.
            phone.Do("pick 1/1/2026");
            Assert.Equal(new[] { 90, 80 }, charges());

            phone.Do("tap clear");
            // Clearing empties the file and shows the no-data text in place of the chart and
            // picker.
            Assert.Equal(Visibility.Visible, Element<TextBlock>("textBlockNoData").Visibility);
            Assert.Equal(new[] { Visibility.Collapsed, Visibility.Collapsed }, new[] { chart.Visibility, picker.Visibility });
            Assert.Empty(HistoryHelper.readHistoryFile());
        }

        [Fact]
        public void HistoryWithLoggingOffShowsNoDataAndTurnsWithThePhone()
        {
            // Navigates straight to the page because with history not kept the main page offers no
            // history button.
            phone.App.RootFrame.Navigate(new Uri("/History.xaml", UriKind.Relative));
            Assert.Equal(Visibility.Visible, Element<TextBlock>("textBlockNoData").Visibility);
            Assert.Equal(Visibility.Collapsed, Element<SerialChart>("chart").Visibility);

            phone.Do("rotate LandscapeLeft");
            // In LandscapeLeft the chart gets a right margin of 30.
            Assert.Equal(new Thickness(0, 0, 30, 0), Element<SerialChart>("chart").Margin);
        }

        [Fact]
        public void AboutAndSupportOpenTheirForumThreads()
        {
            // The host writes each browser launch to the console as a line starting "browser:", so
            // the output is captured to check which threads open.
            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            phone.Do("tap about");
            Assert.Contains("Czech:", Element<TextBlock>("textBlockTranslators").Text);
            phone.Do("tap Forum thread");
            // Back returns to the main page, where the support button is.
            phone.Do("back");
            phone.Do("tap support");
            // Restored before asserting so later output goes to the real console again.
            Console.SetOut(console);
            Assert.Equal(new[] { "browser: http://forum.xda-developers.com/showthread.php?t=1006331", "browser: http://forum.xda-developers.com/showthread.php?t=1328730" },
                output.ToString().Split(Environment.NewLine).Where(line => line.StartsWith("browser:")));
        }

        [Fact]
        public void TheAgentFromTheManifestUpdatesTheTileAndLogsTheCharge()
        {
            KeepHistory();
            // Set after KeepHistory, so the agent is the one to log this charge.
            Battery.Set(30, true);
            phone.RunAgent();
            Assert.Equal("Battery at 30%", Tile.Title);
            Assert.Equal("charging", Tile.BackTitle);
            // A single entry of 30 shows that turning history on through KeepHistory logged
            // nothing at 47%.
            Assert.Equal(30, HistoryHelper.readHistoryFile().Single().HistoryList.Single().Charge);

            // Saving again with history already kept leaves the log as it is.
            phone.Do("tap settings");
            phone.Do("tap Show charging state");
            phone.Do("tap save");
            Assert.Equal(30, HistoryHelper.readHistoryFile().Single().HistoryList.Single().Charge);
        }
    }
}
