using System;
using System.IO.IsolatedStorage;
using System.Linq;
using CSharp___DllImport.Phone;
using Helpers;
using Microsoft.Phone.Scheduler;
using Microsoft.Phone.Shell;
using Xunit;

// The tests share the phone's state (settings, isolated store, tile, battery), so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BatteryStatus.Tests
{
    /// <summary>
    /// Starts each test on a fresh phone: no settings, an empty isolated store, a blank tile and the
    /// battery at 47% off the charger, and background tasks allowed.
    /// </summary>
    public abstract class PhoneTest
    {
        protected PhoneTest()
        {
            IsolatedStorageSettings.ApplicationSettings.Clear();
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
                foreach (string file in store.GetFileNames())
                    store.DeleteFile(file);
            ShellTile.ActiveTiles.First().Update(new StandardTileData());
            Battery.Set(47, false);
            ScheduledActionService.Disabled = false;
        }

        protected static StandardTileData Tile => ShellTile.ActiveTiles.First().Data;

        protected static HistoryDay Day(string date, params int[] charges)
        {
            var day = new HistoryDay { HistoryDate = date };
            day.HistoryList.AddRange(charges.Select(c => new HistoryStore(c, DateTime.Today.AddHours(9))));
            return day;
        }
    }
}
