// Stand-in for the game's game-services script and the Google Play Games SDK behind it: no sign-in
// and no network. Achievement unlocks and leaderboard posts are recorded and printed.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePlayGamesScript : MonoBehaviour
{
    public List<string> calls = new List<string>();

    void Record(string call)
    {
        calls.Add(call);
        Console.WriteLine("Game services: " + call);
    }

    public void UnlockAchievementPlay500Times() => Record("UnlockAchievementPlay500Times");
    public void UnlockAchievementPlay1000Times() => Record("UnlockAchievementPlay1000Times");
    public void UnlockAchievementPlay5000Times() => Record("UnlockAchievementPlay5000Times");
    public void UnlockAchievementPlay500Perfects() => Record("UnlockAchievementPlay500Perfects");
    public void UnlockAchievementPlay1000Perfects() => Record("UnlockAchievementPlay1000Perfects");
    public void UnlockAchievementPlay5000Perfects() => Record("UnlockAchievementPlay5000Perfects");
    public void UnlockAchievementReach500Point() => Record("UnlockAchievementReach500Point");
    public void UnlockAchievementReach1000Point() => Record("UnlockAchievementReach1000Point");
    public void UnlockAchievementReach5000Point() => Record("UnlockAchievementReach5000Point");
    public void PostScoretoLeaderBoard() => Record("PostScoretoLeaderBoard");
    public void PostLevelStagetoLeaderBoard() => Record("PostLevelStagetoLeaderBoard");
    public void PostChallengetoLeaderBoard() => Record("PostChallengetoLeaderBoard");
}
