/*
 * Edits the three stored options: the live tile agent, history logging and the charging text. The
 * constructor reads the live tile switch from whether a task named "Battery Status" is registered,
 * and the other two switches from stored settings. Logging can only be switched on while the live
 * tile switch is on. Nothing is stored until Save, which writes all three settings, registers or
 * removes the task, starts a fresh history file when logging goes from off to on, and goes back;
 * Cancel only goes back.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Windows.Navigation;
using System.IO.IsolatedStorage;
using Microsoft.Phone.Scheduler;
using Helpers;
using Localization;

namespace BatteryStatus
{
    public partial class Settings : PhoneApplicationPage
    {
        // Constructor
        public Settings()
        {
            InitializeComponent();


            //ApplicationBar Menu
            this.ApplicationBar = new ApplicationBar();
            this.ApplicationBar.IsVisible = true;
            this.ApplicationBar.IsMenuEnabled = false;

            ApplicationBarIconButton save = new ApplicationBarIconButton(new Uri("/Images/save.png", UriKind.Relative));
            save.Text =  AppResources.settingsSave;
            save.Click += new EventHandler(SaveButton_Click);

            ApplicationBarIconButton cancel = new ApplicationBarIconButton(new Uri("/Images/cancel.png", UriKind.Relative));
            cancel.Text = AppResources.settingsCancel;
            cancel.Click += new EventHandler(CancelButton_Click);

            this.ApplicationBar.Buttons.Add(save);
            this.ApplicationBar.Buttons.Add(cancel);

            IsolatedStorageSettings appSettings = IsolatedStorageSettings.ApplicationSettings;
            // The live tile switch mirrors the scheduler rather than the "agent" setting, so a
            // task that is no longer registered shows as off.
            if (ScheduledActionService.Find("Battery Status") == null)
            {
                toggleSwitchLiveTile.IsChecked = false;
            }
            else
                toggleSwitchLiveTile.IsChecked = true;
            toggleSwitchLog.IsChecked = Convert.ToBoolean(appSettings["keepHistory"]);
            
            toggleSwitchCharge.IsChecked = Convert.ToBoolean(appSettings["charging"]);
            // Logging depends on the live tile, so its switch starts disabled when the tile is
            // off.
            if (toggleSwitchLiveTile.IsChecked==false)
            {
                toggleSwitchLog.IsEnabled = false;
            }


        }

        private void toggleSwitchLiveTile_Unchecked(object sender, RoutedEventArgs e)
        {
            // Turning the tile off also unchecks logging, so saving in that state stores
            // keepHistory as false.
            toggleSwitchLog.IsEnabled = false;
            toggleSwitchLog.IsChecked = false;
        }

        private void toggleSwitchLiveTile_Checked(object sender, RoutedEventArgs e)
        {
            // Re-enables the logging switch without checking it, leaving that choice to the user.
            toggleSwitchLog.IsEnabled = true;
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            NavigationService.GoBack();
        }

        private void SaveButton_Click(object sender, EventArgs e)
        {
            IsolatedStorageSettings appSettings = IsolatedStorageSettings.ApplicationSettings;
            // The old value is read before it is overwritten, so the check below can tell a new
            // start of logging from a save with logging already on.
            bool keptHistory = Convert.ToBoolean(appSettings["keepHistory"]);
            // IsChecked is a nullable bool; the pages that read these settings convert them with
            // Convert.ToBoolean.
            appSettings["keepHistory"] = toggleSwitchLog.IsChecked;
            appSettings["charging"] = toggleSwitchCharge.IsChecked;
            // Read at launch, which registers the task again while the live tile is on.
            appSettings["agent"] = toggleSwitchLiveTile.IsChecked;
            if (toggleSwitchLiveTile.IsChecked == true)
            {
                PeriodicTask periodicTask = new PeriodicTask("Battery Status");
                periodicTask.Description = AppResources.agentText;
                periodicTask.ExpirationTime = System.DateTime.Now.AddDays(14);
                // Removed first because Add does not accept a name that is already registered.
                if (ScheduledActionService.Find(periodicTask.Name) != null)
                {
                    ScheduledActionService.Remove(periodicTask.Name);
                } 
                // Add throws when the user has turned off the app's background tasks.
                try
                {
                    ScheduledActionService.Add(periodicTask);
                    // Asks the scheduler to run the new agent about one minute later.
                    ScheduledActionService.LaunchForTest("Battery Status", TimeSpan.FromMinutes(1));
                }
                catch (InvalidOperationException ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            else
            {
                // With the tile off, the task is removed only if it is registered.
                if (ScheduledActionService.Find("Battery Status") != null)
                {
                    ScheduledActionService.Remove("Battery Status");
                } 
            }
            // Turning logging on starts an empty history file; saving with logging already on keeps
            // the history.
            if (toggleSwitchLog.IsChecked == true && !keptHistory)
            {
                HistoryHelper.writeHistoryFile(new System.Collections.Generic.List<HistoryDay>());
            }

            // Returns to the previous page; when that is MainPage, its OnNavigatedTo reapplies the
            // saved settings.
            NavigationService.GoBack();
        }

        public System.EventHandler saveSettings
        {
            get;
            set;
        }
        public System.EventHandler cancel
        {
            get;
            set;
        }
     
    }
}
