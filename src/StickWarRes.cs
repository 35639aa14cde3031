/*
 * Holds the leaderboard identifier that RaggyAI passes to Social.ReportScore.
 */
using UnityEngine;

public static class StickWarRes
{

    //LEADERBOARDS
    public const string leaderboard_survival = "YOUR_LEADERBOARD_ID";


}
