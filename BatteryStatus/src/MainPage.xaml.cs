/*
 * Runs the main battery screen: it shows the current charge, builds the application bar and, on
 * first launch, writes default settings and an empty history file. It keeps the background
 * periodic task registered under the fixed name "Battery Status", which the Settings page also
 * looks up, and calls updateTile each time the page is constructed. OnNavigatedTo runs whenever
 * the page is shown again, including after Settings goes back. That lets it reapply the
 * keepHistory and charging settings to the history button and the charging text.
 */
using System;
using System.Windows;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.IO.IsolatedStorage;
using System.Collections.Generic;
using Microsoft.Phone.Tasks;
using Microsoft.Phone.Scheduler;
using System.Windows.Navigation;
using Helpers;

namespace BatteryStatus
{
    public partial class MainPage : PhoneApplicationPage
    {
        // Constructor
        public MainPage()
        {
            InitializeComponent();
            // Set only here, so the percentage shown is the charge at the time the page was
            // created.
            textBlockPercent.Text = Helpers.BatteryStatusHelper.getCharge() + "%";

            //ApplicationBar Menu
            this.ApplicationBar = new ApplicationBar();
            this.ApplicationBar.IsVisible = true;
            this.ApplicationBar.IsMenuEnabled = false;

            // Added first so it sits at index 0; OnNavigatedTo treats index 1 as the history
            // button.
            ApplicationBarIconButton settings = new ApplicationBarIconButton(new Uri("/Images/settings.png", UriKind.Relative));
            settings.Text = Localization.AppResources.settingsButton;
            settings.Click += new EventHandler(SettingsButton_Click);
            this.ApplicationBar.Buttons.Add(settings);
            this.ApplicationBar.IsMenuEnabled = true;

            ApplicationBarMenuItem supportMenuItem = new ApplicationBarMenuItem();
            supportMenuItem.Text = Localization.AppResources.support;
            supportMenuItem.Click += new EventHandler(SupportMenuItem_Click);

            ApplicationBarMenuItem menuItem = new ApplicationBarMenuItem();
            menuItem.Text = Localization.AppResources.aboutMenu;
            menuItem.Click += new EventHandler(AboutMenuItem_Click);

            this.ApplicationBar.MenuItems.Add(supportMenuItem);
            this.ApplicationBar.MenuItems.Add(menuItem);


            IsolatedStorageSettings appSettings = IsolatedStorageSettings.ApplicationSettings;
            // The "init" key marks that defaults have been written, so its absence means this is
            // the first launch.
            if (!appSettings.Contains("init")) 
                createSettings();
            // A periodic task expires after 14 days, so each launch registers it again while the
            // live tile is on.
            else if (Convert.ToBoolean(appSettings["agent"]))
            {
                PeriodicTask periodicTask = new PeriodicTask("Battery Status");
                periodicTask.Description = Localization.AppResources.agentText;
                periodicTask.ExpirationTime = System.DateTime.Now.AddDays(14);
                // Any task with the same name is removed first, since ScheduledActionService.Add
                // does not accept a name that is already registered.
                if (ScheduledActionService.Find(periodicTask.Name) != null)
                    ScheduledActionService.Remove(periodicTask.Name);
                try
                {
                    ScheduledActionService.Add(periodicTask);
                }
                catch (InvalidOperationException ex)
                {
                    // A registration failure is shown to the user, and startup continues to the
                    // tile update below.
                    MessageBox.Show(ex.Message);
                }
            }

            BatteryStatusHelper.updateTile();

        }

        public void createSettings()
        {
            IsolatedStorageSettings appSettings = IsolatedStorageSettings.ApplicationSettings;

            // Written first and unconditionally; this is safe because createSettings is only
            // called when the key is missing.
            appSettings.Add("init", true);

            // Each default is added only if its key is missing, so values already stored survive.
            // Logging starts off, while the charging text and the tile agent start on.
            if (!appSettings.Contains("keepHistory"))
                appSettings.Add("keepHistory", false);
            if (!appSettings.Contains("charging"))
                appSettings.Add("charging", true);
            if (!appSettings.Contains("agent"))
                appSettings.Add("agent", true);

            // Writes an empty list of days, so the history file starts with no entries.
            HistoryHelper.writeHistoryFile(new List<HistoryDay>());

                PeriodicTask periodicTask = new PeriodicTask("Battery Status");
                periodicTask.Description = Localization.AppResources.agentText;
                periodicTask.ExpirationTime = System.DateTime.Now.AddDays(14);
                if (ScheduledActionService.Find(periodicTask.Name) != null)
                {
                    ScheduledActionService.Remove(periodicTask.Name);
                } 
                // Add throws when the user has turned off the app's background tasks.
                try
                {
                    ScheduledActionService.Add(periodicTask);
                    // Runs only after a successful Add and asks the scheduler to run the agent
                    // about one minute later instead of waiting for its normal period.
                    ScheduledActionService.LaunchForTest("Battery Status", TimeSpan.FromMinutes(1));
                }
                catch (InvalidOperationException ex)
                {
                    MessageBox.Show(ex.Message);
                }
            

        }
        private void SettingsButton_Click(object sender, EventArgs e)
        {
            this.NavigationService.Navigate(new Uri("/Settings.xaml", UriKind.Relative));
        }

        private void SupportMenuItem_Click(object sender, EventArgs e)
        {
            WebBrowserTask webBrowserTask = new WebBrowserTask();
            webBrowserTask.Uri = new Uri("http://forum.xda-developers.com/showthread.php?t=1328730");
            webBrowserTask.Show();

        }
        private void AboutMenuItem_Click(object sender, EventArgs e)
        {
            this.NavigationService.Navigate(new Uri("/About.xaml", UriKind.Relative));
        }

        public void buttonHistory_Click(object sender, EventArgs e)
        {
            this.NavigationService.Navigate(new Uri("/History.xaml", UriKind.Relative));
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            IsolatedStorageSettings appSettings = IsolatedStorageSettings.ApplicationSettings;
            if (Convert.ToBoolean(appSettings["keepHistory"]))
            {
                // The history button belongs at index 1, after the settings button; the count
                // check keeps repeated navigations from adding it twice.
                if (ApplicationBar.Buttons.Count < 2)
                {
                    ApplicationBarIconButton history = new ApplicationBarIconButton(new Uri("/Images/history.png", UriKind.Relative));
                    history.Text = Localization.AppResources.historyButton;
                    history.Click += new EventHandler(buttonHistory_Click);
                    this.ApplicationBar.Buttons.Add(history);
                }
            }
            else
            {
                // Removes the history button when logging is off; the settings button at index 0
                // stays.
                if (ApplicationBar.Buttons.Count > 1)
                    this.ApplicationBar.Buttons.RemoveAt(1);
            }
            if (Convert.ToBoolean(appSettings["charging"]))
            {
                // Picks the charging or discharging text from getACLine. When the charging option
                // is off, the text is emptied instead.
                if (BatteryStatusHelper.getACLine())
                    textBlockCharging.Text = Localization.AppResources.charging;
                else
                    textBlockCharging.Text = Localization.AppResources.discharging;
            }

            else
                textBlockCharging.Text = "";
        }
    }
}
