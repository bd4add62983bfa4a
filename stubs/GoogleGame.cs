/*
 * Stand-in for the Google Play games service (namespace com.google.game): no server is reached.
 * sign() always succeeds and raises onSignInSuccess before it returns; leaderboards keep each
 * board's best score in memory and print what is submitted and shown; snapshots keep their bytes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.google.game
{
    public delegate void GoogleEventHandler(string eventName, string data);
    public delegate void SnapshotDataHandler(string snapmeta, byte[] data);

    public static class GoogleServiceEvent
    {
        public const string onSignInSuccess = "onSignInSuccess";
    }

    public static class GameEvent
    {
        public const string onLoadSnapshotMetasResult = "onLoadSnapshotMetasResult";
        public const string onShowSnapshotsResult = "onShowSnapshotsResult";
        public const string onSaveSnapshotResult = "onSaveSnapshotResult";
    }

    public static class RTGameEvent
    {
        public const string onRoomCreatedSuccess = "onRoomCreatedSuccess";
    }

    public static class GameConst
    {
        public const int RESULT_OK = 0;
    }

    public class GoogleServce
    {
        public event GoogleEventHandler googleEventHandler;

        public static GoogleServce Instance() => Engine.Service<GoogleServce>();

        /// <summary>
        /// The scopes argument is ignored, and data is always empty.
        /// </summary>
        public void sign(string scopes) => googleEventHandler?.Invoke(GoogleServiceEvent.onSignInSuccess, "");
    }

    public class GoogleGame
    {
        public event GoogleEventHandler gameEventHandler;
        public event SnapshotDataHandler snapshotDataHandler;
        public event GoogleEventHandler rtgameEventHandler;
        readonly Dictionary<string, long> boards = new Dictionary<string, long>();
        readonly Dictionary<string, byte[]> snapshots = new Dictionary<string, byte[]>();

        public static GoogleGame Instance() => Engine.Service<GoogleGame>();

        public void submitLeaderboardScore(string leaderboardID, long score)
        {
            boards.TryGetValue(leaderboardID, out long best);
            boards[leaderboardID] = Math.Max(best, score);
            Console.WriteLine("Leaderboard " + leaderboardID + ": submitted " + score + ", best " + boards[leaderboardID]);
        }

        public void showLeaderboard(string leaderboardID)
        {
            boards.TryGetValue(leaderboardID, out long best);
            Console.WriteLine("Leaderboard " + leaderboardID + " shown: best " + best);
        }

        /// <summary>
        /// Only data is kept under name, replacing any earlier snapshot. description is dropped,
        /// and no result event is raised on gameEventHandler.
        /// </summary>
        public void saveSnapshot(string name, byte[] data, byte[] description) => snapshots[name] = data;
    }
}
