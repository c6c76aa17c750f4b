/*
 * Reads the battery charge and mains-power state through a native battery wrapper and shows them
 * on the app's first live tile. When the keepHistory setting is on, it also adds a timed charge
 * sample to a per-day history. updateTile queries charge and power source, builds localized
 * titles, picks a tile image rounded to the nearest ten and updates the tile. It then calls
 * updateHistory outside the tile null check. updateHistory loads the whole history list, appends
 * to the last day or starts a new one, and writes the full list back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using System.Windows;
using System.Windows.Controls;
using CSharp___DllImport.Phone;
using System.IO.IsolatedStorage;

using Microsoft.Phone.Shell;

using Polenter.Serialization;



namespace Helpers
{
    public static class BatteryStatusHelper
    {
        public static bool getACLine()
        {
            // True only when the AC line reports ONLINE, meaning the phone is on a charger or PC.
            return CSharp___DllImport.Phone.Battery.GetBatteryAdvanced().ACLineStatus == CSharp___DllImport.Phone.Battery.ACLineStatus.ONLINE;
        }

        public static int getCharge()
        {
            return CSharp___DllImport.Phone.Battery.GetBatteryAdvanced().BatteryLifePercent;
        }

        public static void updateTile()
        {
            ShellTile myFlipTile = ShellTile.ActiveTiles.First();

            if (myFlipTile != null)
            {
                int charge = getCharge();

                // Capitalizes the first letter of the localized text, so batteryAt must be
                // non-empty; with charge 73 the title ends in " 73%". The real percentage is
                // captured here, before charge is rounded below.
                string frontTitle = char.ToUpper(Localization.AppResources.batteryAt[0]) + Localization.AppResources.batteryAt.Substring(1) + " " + charge+"%";
                string backTitle;
                bool charging;
                if (getACLine())
                {
                    //phone is on PC/Charger
                    charging = true;
                    backTitle = Localization.AppResources.charging;
                }
                else
                {
                    charging = false;
                    backTitle = Localization.AppResources.discharging;
                }

                string frontBackground = "/Background.png";
                string imageSuffix;
                if (charging)
                {
                    // Charging images add "c" before the extension, e.g. "Images/70c.png" rather
                    // than "Images/70.png".
                    imageSuffix = "c.png";
                }
                else
                {
                    imageSuffix = ".png";
                }

                if (charge >= 10)
                {
                    // Rounds half up to the nearest ten: 73 gives 78/10*10 = 70, 75 gives 80 and
                    // 100 stays 100, so images exist for 0, 5, 10 … 100.
                    charge = (charge + 5) / 10 * 10;
                }
                else if (charge >= 5)
                {
                    charge = 5;
                }
                else
                {
                    charge = 0;
                }

                // Uses the rounded bucket, not the real percentage shown in the titles.
                frontBackground = "Images/" + charge + imageSuffix;

                // Create the StandardTileData object with the background image using a relative path.
                StandardTileData NewTileData = new StandardTileData
                {
                    Title = frontTitle,
                    BackgroundImage = new Uri(frontBackground, UriKind.Relative),
                    BackContent = frontTitle,
                    BackTitle = backTitle,
                    
                };

                myFlipTile.Update(NewTileData);
            }
            BatteryStatusHelper.updateHistory();
        }

        public static void updateHistory()
        {
            var _settings = IsolatedStorageSettings.ApplicationSettings;
            // The keepHistory key must exist, because the settings indexer throws on a missing
            // key.
            if (Convert.ToBoolean(_settings["keepHistory"]))
            {
                //Read from History File:
                List<HistoryDay> hist = HistoryHelper.readHistoryFile();
                // Stores only hour and minute; the day is held by the HistoryDay the sample joins.
                HistoryStore todayRecord = new HistoryStore(BatteryStatusHelper.getCharge(), DateTime.Now);

                //Find if any record of today's date exists:
                if(hist.Count > 0 && hist.Last().HistoryDate == DateTime.Now.ToShortDateString())
                {
                    //Add to today's log (Add last entry to Last Record list)
                    hist.Last().HistoryList.Add(todayRecord);
                }
                else
                {
                    //Create new log entry for today:
                    HistoryDay newdayRecord = new HistoryDay();
                    // Days are matched by this culture-formatted short date string, so the Last()
                    // check only works while the list stays in date order with new days appended
                    // at the end.
                    newdayRecord.HistoryDate = DateTime.Now.ToShortDateString();
                    newdayRecord.HistoryList.Add(todayRecord);
                    hist.Add(newdayRecord);

                }

                //update History File:
                HistoryHelper.writeHistoryFile(hist);
                
            }
        }
    }
}
