// Stand-in for SA's Android Native plug-in: local notifications and Google Play games. No device or
// Google Play is here: notifications are kept and logged while pending, the connection always
// succeeds, and leaderboards keep each board's best score and log it when shown.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SA_Singleton<T> where T : new()
{
    static T _instance;
    public static T instance { get { return Instance; } }
    public static T Instance { get { if (_instance == null) _instance = new T(); return _instance; } }
}

public static class SA_IdFactory
{
    static int last;
    public static int NextId { get { return ++last; } }
}

public class GooglePlayConnectionResult
{
    public int code;
    public bool IsSuccess { get { return code == 0; } }
}

public class GooglePlayConnection
{
    public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;
    public bool IsConnected { get; private set; }

    public void Connect()
    {
        IsConnected = true;
        // The result is raised before Connect returns, whereas on a device it arrives later.
        ActionConnectionResultReceived?.Invoke(new GooglePlayConnectionResult());
    }
}

public class GooglePlayManager
{
    public readonly Dictionary<string, long> leaderboards = new Dictionary<string, long>();

    public void SubmitScore(string leaderboardName, long score)
    {
        // Keeps the higher score whatever the board's order, whereas a Google Play leaderboard may
        // be set so that a lower score ranks better.
        leaderboards.TryGetValue(leaderboardName, out long best);
        leaderboards[leaderboardName] = Math.Max(best, score);
    }

    public void ShowLeaderBoard(string leaderboardName)
    {
        string score = leaderboards.TryGetValue(leaderboardName, out long best) ? best.ToString() : "no scores";
        Debug.Log("Google Play: leaderboard " + leaderboardName + ": " + score);
    }
}

namespace SA.Android.Notifications
{
    public class AndroidNotificationBuilder
    {
        public readonly int id, seconds;
        public readonly string title, message;
        public bool vibration;
        public AndroidNotificationBuilder(int id, string title, string message, int seconds)
        {
            this.id = id; this.title = title; this.message = message; this.seconds = seconds;
        }
        public void SetVibration(bool vibrate) { vibration = vibrate; }
    }

    public class AndroidNotificationManager
    {
        public readonly List<AndroidNotificationBuilder> pending = new List<AndroidNotificationBuilder>();

        public void ScheduleLocalNotification(AndroidNotificationBuilder n)
        {
            pending.Add(n);
            Debug.Log("Notification " + n.id + " scheduled in " + n.seconds + " s: " + n.title + ": " + n.message);
        }

        public void CancelAllLocalNotifications()
        {
            if (pending.Count > 0) Debug.Log("Notifications cancelled: " + string.Join(", ", pending.Select(n => n.id)));
            pending.Clear();
        }
    }
}
