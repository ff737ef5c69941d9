namespace Fenralor.Utils.Score
{
    /// <summary>
    /// A leaderboard's scores as an IScoreServer retrieves them (no score server is part of the game).
    /// </summary>
    public class HighscoreData
    {
    }

    /// <summary>
    /// A user's score on a leaderboard as an IScoreServer returns it after a submit.
    /// </summary>
    public class UserScore
    {
    }
}
