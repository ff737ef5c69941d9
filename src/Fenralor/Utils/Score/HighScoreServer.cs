using System;
using Fenralor.Utils.Data;
using Fenralor.Utils.ErrorHandling;
using Fenralor.Utils.Server;
using Fenralor.Utils.Services;
using Fenralor.Utils.Users;
namespace Fenralor.Utils.Score
{
    /// <summary>
    /// Leaderboard access; results come back through callbacks.
    /// </summary>
    public interface IScoreServer : IService
    {
        /// <summary>
        /// The user service behind score requests.
        /// </summary>
        IUserService UserService { get; }

        /// <summary>
        /// Fetch a list of top players and return this via the callback
        /// </summary>
        /// <param name="leaderboardID">The ID of the leaderboard to retrieve scores from</param>
        /// <param name="includeScoresNearPlayer">bool indicating if the server should bring a list of players surrounding the scoreboard</param>
        /// <param name="failIfPendingSubmitFails">bool indicating if this should be cancelled if a score has failed to pend submit</param>
        /// <param name="friendsOnly">bool indicating whether to limit the highscore list to your friends</param>
        /// <param name="limit">the max amount of scores to retrieve, if the limit is higher than is available, this is adjusted by the server</param>
        /// <param name="startRank">the rank of the first score to be returned for a given leaderboard in a given time window -
        /// avoid setting this too high and do not mix this with time windows as pagination does not work well on those</param>
        /// <param name="fromDate">if set, only scores submitted after this date will count</param>
        /// <param name="toDate">if set, only scored submitted before this date will count</param>
        /// <param name="ignoreCache">bool indicating whether or not to use locally cached values</param>
        void RetrieveScores(string leaderboardID, RetrieveScoreHandler onCompleteCallback,
            bool includeScoresNearPlayer = true, bool failIfPendingSubmitFails = true,
            bool friendsOnly = false, int limit = 10, int startRank = 1,
            DateTime? fromDate = null, DateTime? toDate = null, bool ignoreCache = false);

        /// <summary>
        /// Send a score to the server, setting this score
        /// </summary>
        /// <param name="leaderboardID">The ID of the leaderboard to submit to</param>
        /// <param name="score">The score to submit</param>
        void SubmitScore(string leaderboardID, int score, SubmitScoreToDBHandler onCompleteCallback);

        /// <summary>
        /// Attempt to cancel the submitting of a score
        /// <para>NOTE: this does not retry potentially failed submissions upon next server contact (internet connection retained after app close or otherwise).
        /// For this reason, be sure to properly remove save file after you are done submitting if appropriate</para>
        /// </summary>
        /// <param name="leaderboardID"></param>
        void CancelScoreSubmission(string leaderboardID);

        /// <summary>
        /// Event for when a score has been attempted submitted (the returnScore value may be 0 in the event of an error)
        /// </summary>
        event ScoreSubmittedHandler ScoreSubmittedEvent;
    }

    /// <summary>
    /// error is set when success is false.
    /// </summary>
    public delegate void RetrieveScoreHandler(bool success, RequestError error, HighscoreData score);
    /// <summary>
    /// newUserScore defaults to null, so handlers must check it before use.
    /// </summary>
    public delegate void SubmitScoreToDBHandler(bool success, RequestError error, UserScore newUserScore = null);
    /// <summary>
    /// returnScore may be 0 on an error, even when submittedScore was not.
    /// </summary>
    public delegate void ScoreSubmittedHandler(string leaderboardID, int submittedScore, UserScore returnScore);
}
