// Stand-in for the phone's battery, a device, as the app reads it through CSharp___DllImport.Phone.
// The reading is first taken from the environment (BATTERY_PERCENT, BATTERY_AC=on|off); the phone
// host's battery command sets it.
using System;

namespace CSharp___DllImport.Phone
{
    public static class Battery
    {
        public enum ACLineStatus
        {
            OFFLINE,
            ONLINE
        }

        public class Reading
        {
            public int BatteryLifePercent { get; init; }
            public ACLineStatus ACLineStatus { get; init; }
        }

        private static Reading reading = new Reading
        {
            BatteryLifePercent = int.TryParse(Environment.GetEnvironmentVariable("BATTERY_PERCENT"), out int percent) ? percent : 100,
            ACLineStatus = Environment.GetEnvironmentVariable("BATTERY_AC") == "on" ? ACLineStatus.ONLINE : ACLineStatus.OFFLINE
        };

        public static Reading GetBatteryAdvanced()
        {
            return reading;
        }

        /// <summary>
        /// Called by the phone host: the charge and whether the charger is plugged in.
        /// </summary>
        public static void Set(int percent, bool charger)
        {
            reading = new Reading { BatteryLifePercent = percent, ACLineStatus = charger ? ACLineStatus.ONLINE : ACLineStatus.OFFLINE };
        }
    }
}
