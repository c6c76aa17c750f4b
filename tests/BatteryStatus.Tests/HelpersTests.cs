/*
 * Calls the Helpers' tile and history methods directly, without any page, on the battery and
 * settings that PhoneTest resets before each test, and checks the tile data and the history file
 * they leave. The history tests read back through HistoryHelper.readHistoryFile what updateHistory
 * or writeHistoryFile stored.
 */
using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Linq;
using CSharp___DllImport.Phone;
using Helpers;
using Xunit;

namespace BatteryStatus.Tests
{
    public class HelpersTests : PhoneTest
    {
        [Fact]
        public void UpdateTileShowsChargeStateAndTheRoundedImage()
        {
            IsolatedStorageSettings.ApplicationSettings["keepHistory"] = false;
            // Each case expects an image named by a multiple of five, with a "c" before the
            // extension while on the charger: 47 gives 50, 95 charging gives 100c, 3 gives 0, 7
            // charging gives 5c.
            var cases = new[] { (47, false, "Images/50.png"), (95, true, "Images/100c.png"), (3, false, "Images/0.png"), (7, true, "Images/5c.png") };
            foreach (var (charge, charger, image) in cases)
            {
                Battery.Set(charge, charger);
                BatteryStatusHelper.updateTile();
                Assert.Equal("Battery at " + charge + "%", Tile.Title);
                Assert.Equal(image, Tile.BackgroundImage.OriginalString);
                Assert.Equal(charger ? "charging" : "discharging", Tile.BackTitle);
            }
        }

        [Fact]
        public void HistoryIsLoggedPerDayOnlyWhileKept()
        {
            var settings = IsolatedStorageSettings.ApplicationSettings;
            settings["keepHistory"] = true;
            // An empty file first, so the day read back holds only the two entries logged below.
            HistoryHelper.writeHistoryFile(new List<HistoryDay>());
            // This first call logs the 47% that the base class set, which is why the expected
            // charges are 47 then 45.
            BatteryStatusHelper.updateHistory();
            Battery.Set(45, true);
            BatteryStatusHelper.updateHistory();

            HistoryDay today = Assert.Single(HistoryHelper.readHistoryFile());
            Assert.Equal(DateTime.Now.ToShortDateString(), today.HistoryDate);
            Assert.Equal(new[] { 47, 45 }, today.HistoryList.Select(s => s.Charge));
            Assert.Matches(@"^\d\d:\d\d$", today.HistoryList[0].Time);

            // With keepHistory false, updateHistory must append nothing, so the count stays at
            // two.
            settings["keepHistory"] = false;
            BatteryStatusHelper.updateHistory();
            Assert.Equal(2, HistoryHelper.readHistoryFile().Single().HistoryList.Count);
        }

        [Fact]
        public void ShorterHistoryWrittenOverALongerOneReadsBackAsTheShorter()
        {
            HistoryHelper.writeHistoryFile(new List<HistoryDay> { Day("1/1/2026", 90, 80, 70), Day("1/2/2026", 60, 50) });
            // The second, shorter write must fully replace the first; a file only overwritten from
            // its start would still hold the tail of the longer content and read back wrong.
            HistoryHelper.writeHistoryFile(new List<HistoryDay> { Day("1/3/2026", 40) });

            HistoryDay day = Assert.Single(HistoryHelper.readHistoryFile());
            Assert.Equal("1/3/2026", day.HistoryDate);
            Assert.Equal(40, day.HistoryList.Single().Charge);
        }
    }
}
