namespace Game
{
    using System.Collections;
    using Fenralor.Utils;
    using Fenralor.Utils.Data;
    using Fenralor.Utils.Events;
    using Fenralor.Utils.Flow;
    using Fenralor.Utils.Injection;
    using Fenralor.Utils.NodeRuntime;
    using Fenralor.Utils.Services;
    using Fenralor.Utils.Services.Internal;
    using UnityEngine;

    /// <summary>
    ///     Simple service intended for firing off the "rate this app" event
    ///     when called after enough play.
    /// </summary>
    public class RateAppService : IService
    {
        /// <summary>
        ///     Tracks how long the player has played.
        /// </summary>
        private TimePlayedTrackerService timePlayedTrackerService;

        /// <summary>
        ///     Local and cloud data access.
        /// </summary>
        private LocalDataManager localDataManager;

        /// <summary>
        ///     Holds the settings for when the review popup may be shown.
        /// </summary>
        private MissionDatabase missionDatabase;

        /// <summary>
        ///     Cached reference to the "rateData" SaveData row.
        /// </summary>
        private DataPacket saveData;

        /// <summary>
        ///     Constructor for the RateAppService.
        /// </summary>
        public RateAppService(LocalDataManager localDataManager,
            DataPacket saveData,
            CoroutineService coroutineService,
            MissionDatabase missionDatabase,
            TimePlayedTrackerService timePlayedTrackerService)
        {
            this.timePlayedTrackerService = timePlayedTrackerService;
            this.localDataManager = localDataManager;

            // Cache saveData row.
            this.saveData = saveData;

            this.missionDatabase = missionDatabase;
        }

        /// <summary>
        ///     Delegate for rating system callback.
        /// </summary>
        /// <param name="didReview">If set to true, player rated app.</param>
        public delegate void AppRatedHandler(bool didReview);

        /// <summary>
        ///     Event for listening to the App being rated, true for rated, false for not.
        /// </summary>
        public event AppRatedHandler AppRatedEvent = delegate { };

        /// <summary>
        ///     Returns true if the app hasn't been rated yet & player has played long enough
        ///     and it's ok to show popup daily.
        /// </summary>
        /// <value><c>true</c> if can show rate popup; otherwise, <c>false</c>.</value>
        public bool CanShowRatePopup
        {
            // All three checks must pass. Evaluation stops at the first false one, so once the app
            // is rated the saved date is never parsed.
            get { return !this.HasAppBeenRated && this.PlayedLongEnoughForRatePopup && this.HasBeenLongEnoughSinceLastRatePopup; }
        }

        /// <summary>
        ///     Returns true if player either clicked "Rate" or "Don't ask again".
        /// </summary>
        public bool HasAppBeenRated
        {
            // Reads false until a review is confirmed. A declined prompt never sets this, so the
            // popup can come back after the cool-down.
            get { return this.saveData.GetBool("appRated", false); }
        }

        /// <summary>
        ///     Returns true if enough play has been logged this SESSION to use this service.
        /// </summary>
        public bool PlayedLongEnoughForRatePopup { get
            {
                // Only this session's play time counts. Time from earlier sessions does not carry
                // over.
                return timePlayedTrackerService.SessionTimePlayed >= missionDatabase.MinSecondsPlayedInSessionForReviewPopup;
            } }

        /// <summary>
        ///     Returns true if enough days have passed since the rate popup was last shown.
        /// </summary>
        public bool HasBeenLongEnoughSinceLastRatePopup { get
        {
            // With no stored date, the fallback of 1990-01-01 makes the day check pass on the
            // first ask.
            System.DateTime lastDateRated = System.DateTime.Parse(this.saveData.GetString("lastRateRequestDate", new System.DateTime(1990, 1, 1).ToString()));
            
            // The cast drops partial days. For example, with a minimum of 2 days, 47 hours since
            // the last ask gives 1 and the popup stays hidden.
            int numDays = (int) (System.DateTime.UtcNow - lastDateRated).TotalDays;
            return numDays >= missionDatabase.MinDaysBetweenReviewPopups;
        } }

        /// <summary>
        ///     Fire the popup for rating the App and run callback.
        /// </summary>
        /// <param name="callback">Callback function.</param>
        public void RateApp(AppRatedHandler callback)
        {
            // Saving that we showed the rate app pop-up.
            saveData.Set("lastRateRequestDate", System.DateTime.UtcNow.ToString());
            // The ask date is saved before the dialog opens, so the cool-down applies even if the
            // dialog is never answered.
            this.localDataManager.Save(saveData);

            var internalCallback = new AppRatedHandler((didReview) =>
            {
                if (didReview)
                {
                    // Only a review sets the flag. Saving right away makes it last if the app
                    // quits before the next save.
                    this.saveData.Set("appRated", true);
                    this.localDataManager.Save(saveData);
                }

                // The service-wide event fires before the caller's own callback.
                AppRatedEvent(didReview);
                callback(didReview);
            });

            // Both lambdas below capture this local. The close handler reads it when the dialog
            // closes, not when the handler is created.
            bool openedNativeReview = false;

            // Display popup for rating game.
            Fenralor.Utils.Services.IServiceLocator serviceLocator = Fenralor.Utils.Services.GlobalServiceLocator.Instance;
            PopupService popupService = serviceLocator.Get<PopupService>();

            // The dialog's close reports whatever openedNativeReview holds at that moment. It is
            // true only if a YesEvent came first.
            LayerActivator node = (LayerActivator)popupService.ShowDialog("REVIEW_APP", layer => internalCallback(openedNativeReview));

            // Pass in a little hook to see whether we opened the thing.
            node.InterfaceInjector.GetModule<IDependencyInjector>().GetInjectable<IEventDispatcher>().Subscribe<YesEvent>(evt => openedNativeReview = true);
        }

        /// <summary>
        ///     Give us a little delay before calling awards if no response.
        /// </summary>
        /// <param name="callback">Callback function.</param>
        /// <returns>IEnumerator for this.</returns>
        protected IEnumerator WaitThenClose(AppRatedHandler callback)
        {
            yield return new WaitForSeconds(3.0f);
            callback(false);
        }
    }
}
