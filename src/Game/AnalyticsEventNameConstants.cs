/*
 * Holds the event names sent to the analytics backend and ranks the first-time-user funnel steps.
 * The plain constants are used as event names by AnalyticsTrackerService. The FTUE_ constants are
 * keys of FTUE_EVENTS, whose numbers AnalyticsFirstTimeUserFunnelTrackerService compares against a
 * persisted rank, so a funnel step is sent only when it ranks above every step already sent. The
 * string values, not the constant names, are what reach the backend, so changing a value changes
 * the reported data.
 */
using System.Collections.Generic;

namespace Game
{
    public static class AnalyticsEventNameConstants
    {
        /// <summary>
        /// Sent with a "screen" entry that holds the state name passed to TrackScreenVisitedEvent.
        /// </summary>
        public const string SCREEN_VISIT = "screen_visit";
        public const string TRAILER_PRESSED = "trailer_pressed";
        public const string LEVEL_START = "level_start";
        public const string LEVEL_START_FOR_FREE = "level_start_for_free";
        public const string LEVEL_START_PAID = "level_start_paid";
        public const string LEVEL_START_AFTER_PURCHASE = "level_start_after_purchase";
        public const string LEVEL_START_AFTER_AD = "level_start_after_ad";
        public const string LEVEL_COMPLETE = "level_complete";
        public const string CHECKPOINT_START = "checkpoint_start";
        public const string CHECKPOINT_COMPLETE = "checkpoint_complete";
        /// <summary>
        /// Sent when the player dies, not from a checkpoint event.
        /// </summary>
        public const string CHECKPOINT_FAIL = "checkpoint_fail";
        public const string CHECKPOINT_QUIT = "checkpoint_quit";
        public const string CHECKPOINT_RETRY = "checkpoint_retry";
        public const string SOLUTION_USED = "solution_used";
        public const string AD_SOLUTION_USED = "ad_solution_used";
        public const string TIMER_COMPLETED = "timer_completed";
        public const string SOLUTION_RETRY = "solution_retry";
        public const string SECONDARY_OBJECTIVE_COMPLETED = "secondary_objective_completed";
        public const string IAP_TRANSACTION_OPENED = "iap_transaction_opened";
        public const string IAP_TRANSACTION_COMPLETED = "iap_transaction_completed";
        public const string PLAYER_REVIEWED_THE_GAME = "player_reviewed_the_game";
        public const string PLAYER_ACCEPTED_NOTIFICATIONS = "player_accepted_notifications";

        /// <summary>
        /// Funnel step names. Each one must also be a key in FTUE_EVENTS, or SendFunnelEvent logs
        /// an error and drops it.
        /// </summary>
        public const string FTUE_INTRO_CUTSCENE_START = "FTUE_intro_cutscene_start";
        public const string FTUE_FIRST_LEVEL_START = "FTUE_first_level_start";
        public const string FTUE_FIRST_LEVEL_CUTSCENE_START = "FTUE_first_level_cutscene_start";
        public const string FTUE_FIRST_LEVEL_INTRO = "FTUE_first_level_intro";
        public const string FTUE_FIRST_LEVEL_INTERACTION = "FTUE_first_level_interaction";
        public const string FTUE_FIRST_LEVEL_CHECKPOINT_1 = "FTUE_first_level_checkpoint_1";
        public const string FTUE_FIRST_LEVEL_CHECKPOINT_2 = "FTUE_first_level_checkpoint_2";
        public const string FTUE_FIRST_LEVEL_CHECKPOINT_3 = "FTUE_first_level_checkpoint_3";
        public const string FTUE_FIRST_LEVEL_COMPLETED = "FTUE_first_level_completed";
        public const string FTUE_SECOND_LEVEL_START = "FTUE_second_level_start";
        public const string FTUE_SECOND_LEVEL_COMPLETED = "FTUE_second_level_completed";
        public const string FTUE_THIRD_LEVEL_START = "FTUE_third_level_start";
        public const string FTUE_THIRD_LEVEL_COMPLETED = "FTUE_third_level_completed";
        public const string FTUE_FOURTH_LEVEL_START = "FTUE_fourth_level_start";
        public const string FTUE_FOURTH_LEVEL_COMPLETED = "FTUE_fourth_level_completed";
        /// <summary>
        /// The fifth and sixth levels each have separate ad and purchase entry steps. The ad step
        /// has the lower rank, so if the purchase step is reached first, a later ad start for that
        /// level is no longer reported.
        /// </summary>
        public const string FTUE_FIFTH_LEVEL_STARTED_WITH_AD = "FTUE_fifth_level_started_with_ad";
        public const string FTUE_FIFTH_LEVEL_STARTED_WITH_PURCHASE = "FTUE_fifth_level_started_with_purchase";
        public const string FTUE_FIFTH_LEVEL_COMPLETED = "FTUE_fifth_level_completed";
        public const string FTUE_SIXTH_LEVEL_STARTED_WITH_AD = "FTUE_sixth_level_started_with_ad";
        public const string FTUE_SIXTH_LEVEL_STARTED_WITH_PURCHASE = "FTUE_sixth_level_started_with_purchase";
        public const string FTUE_SIXTH_LEVEL_COMPLETED = "FTUE_sixth_level_completed";
        public const string FTUE_FIRST_TIMER_COMPLETED = "FTUE_short_timer_completed";
        public const string FTUE_SECOND_TIMER_COMPLETED = "FTUE_long_timer_completed";
        public const string FTUE_ANOTHER_LEVEL_PLAYED = "FTUE_another_level_played";

        /// <summary>
        /// Maps each funnel step to its rank, from 1 to 24. Ranks must increase in funnel order,
        /// because progress is stored as the highest rank sent. For example, with 9 stored (first
        /// level completed), checkpoint 2 at rank 7 is dropped and second level start at 10 is
        /// sent. The funnel tracker treats the entry that LastOrDefault reads as the final step,
        /// and sends nothing after it.
        /// </summary>
        public static readonly Dictionary<string, int> FTUE_EVENTS = new Dictionary<string, int>
        {
            {FTUE_INTRO_CUTSCENE_START, 1},
            {FTUE_FIRST_LEVEL_START, 2},
            {FTUE_FIRST_LEVEL_CUTSCENE_START, 3},
            {FTUE_FIRST_LEVEL_INTRO, 4},
            {FTUE_FIRST_LEVEL_INTERACTION, 5},
            {FTUE_FIRST_LEVEL_CHECKPOINT_1, 6},
            {FTUE_FIRST_LEVEL_CHECKPOINT_2, 7},
            {FTUE_FIRST_LEVEL_CHECKPOINT_3, 8},
            {FTUE_FIRST_LEVEL_COMPLETED, 9},
            {FTUE_SECOND_LEVEL_START, 10},
            {FTUE_SECOND_LEVEL_COMPLETED, 11},
            {FTUE_THIRD_LEVEL_START, 12},
            {FTUE_THIRD_LEVEL_COMPLETED, 13},
            {FTUE_FOURTH_LEVEL_START, 14},
            {FTUE_FOURTH_LEVEL_COMPLETED, 15},
            {FTUE_FIFTH_LEVEL_STARTED_WITH_AD, 16},
            {FTUE_FIFTH_LEVEL_STARTED_WITH_PURCHASE, 17},
            {FTUE_FIFTH_LEVEL_COMPLETED, 18},
            {FTUE_SIXTH_LEVEL_STARTED_WITH_AD, 19},
            {FTUE_SIXTH_LEVEL_STARTED_WITH_PURCHASE, 20},
            {FTUE_SIXTH_LEVEL_COMPLETED, 21},
            {FTUE_FIRST_TIMER_COMPLETED, 22},
            {FTUE_SECOND_TIMER_COMPLETED, 23},
            {FTUE_ANOTHER_LEVEL_PLAYED, 24}
        };
    }
}
