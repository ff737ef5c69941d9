/*
 * Schedules notification reminders from the ad timer service it is given. The constructor
 * subscribes to AdTimerStartedEvent, then schedules the recurring reminder and a timer reminder
 * using the service's current remaining seconds. Each later timer start schedules a new timer
 * reminder with that start's wait. Scheduling a timer reminder only logs the delay, and the
 * recurring reminder's body is empty.
 */
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
    public class LocalNotificationScheduler : IService
    {
        private AdTimerService adTimerService;

        public LocalNotificationScheduler(AdTimerService adTimerService)
        {
            this.adTimerService= adTimerService;
            
            // The handler is attached before the initial scheduling and is never detached, so the
            // ad timer service keeps a reference to this scheduler.
            this.adTimerService.AdTimerStartedEvent += this.OnAdTimerStarted;

            ScheduleRecurringReminderNotification();
            ScheduleTimerReminderNotification(this.adTimerService.RemainingSecondsToWait);
        }

        private void OnNotificationPermissionGranted()
        {
            ScheduleRecurringReminderNotification();

            ScheduleTimerReminderNotification(adTimerService.RemainingSecondsToWait);
        }

        private void ScheduleRecurringReminderNotification()
        {
        }

        private void OnAdTimerStarted(int secondsToWait)
        {
            ScheduleTimerReminderNotification(secondsToWait);
        }

        private void ScheduleTimerReminderNotification(int secondsToWait)
        {
            Debug.Log("[Notifications] Timer reminder in " + secondsToWait + " seconds");
        }
    }
}
