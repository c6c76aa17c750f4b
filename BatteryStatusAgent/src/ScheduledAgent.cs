using Microsoft.Phone.Scheduler;
using Helpers;

namespace BatteryStatusAgent
{
    public class ScheduledAgent : ScheduledTaskAgent
    {
        /// <summary>
        /// Runs when the periodic task "Battery Status" comes due: updates the live tile, which also
        /// logs the charge while history is kept.
        /// </summary>
        protected override void OnInvoke(ScheduledTask task)
        {
            BatteryStatusHelper.updateTile();
            NotifyComplete();
        }
    }
}
