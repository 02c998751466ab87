// Stand-in for the Android plugin's sign-in, leaderboard, popups and share sheet: no service is
// reached (see README.md). A local player signs in; one leaderboard, which every name and id
// reaches, keeps the player's best across app restarts; popups and the share sheet are printed.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GPConnectionState { STATE_UNCONFIGURED, STATE_DISCONNECTED, STATE_CONNECTING, STATE_CONNECTED }

public class GooglePlayConnectionResult
{
    public bool IsSuccess;
    public int code;
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
    public static GPConnectionState State { get; private set; }
    public static event Action ActionPlayerConnected;
    public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;

    public void Connect() { Connect("local player"); }

    public void Connect(string account)
    {
        State = GPConnectionState.STATE_CONNECTING;
        Later(() =>
        {
            State = GPConnectionState.STATE_CONNECTED;
            Engine.Say("sign-in: signed in as " + account);
            ActionConnectionResultReceived?.Invoke(new GooglePlayConnectionResult { IsSuccess = true });
            ActionPlayerConnected?.Invoke();
        });
    }
}

public enum GPBoardTimeSpan { TODAY, WEEK, ALL_TIME }
public enum GPCollectionType { GLOBAL, FRIENDS }

public class GPScore
{
    public long LongScore;
}

public class GooglePlayResult
{
    public bool IsSucceeded;
    public string Message = "";
}

public class GP_LeaderboardResult : GooglePlayResult { }

public class GP_Leaderboard
{
    internal long? best;

    /// <summary>
    /// The time span and collection are ignored in this stub, so every span and collection return
    /// the same best, unlike the plugin's separate scores.
    /// </summary>
    public GPScore GetCurrentPlayerScore(GPBoardTimeSpan timeSpan, GPCollectionType collection)
    {
        return best.HasValue ? new GPScore { LongScore = best.Value } : null;
    }
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
    static readonly GP_Leaderboard board = new GP_Leaderboard();

    public static event Action<GP_LeaderboardResult> ActionScoreSubmited;
    public static event Action<GooglePlayResult> ActionLeaderboardsLoaded;

    public List<string> deviceGoogleAccountList = new List<string>();
    public string loadedAuthToken = "";

    public GP_Leaderboard GetLeaderBoard(string leaderboardId) { return board; }

    /// <summary>Keeps the higher of the player's best and this score.</summary>
    public void SubmitScore(string leaderboardName, long score)
    {
        if (!board.best.HasValue || score > board.best.Value) board.best = score;
        Engine.Record("leaderboard: submitted " + score);
        Later(() => ActionScoreSubmited?.Invoke(new GP_LeaderboardResult { IsSucceeded = true }));
    }

    public void ShowLeaderBoardById(string leaderboardId)
    {
        Engine.Say("leaderboard: " + (board.best.HasValue ? "local player " + board.best.Value : "no scores yet"));
    }

    public void ResetLeaderBoard(string leaderboardId) { board.best = null; }

    public void LoadLeaderBoards()
    {
        Later(() => ActionLeaderboardsLoaded?.Invoke(new GooglePlayResult { IsSucceeded = true }));
    }

    /// <summary>
    /// These bodies are empty in this stub, so deviceGoogleAccountList and loadedAuthToken never
    /// fill and no leaderboard or request dialog appears, which the plugin would do.
    /// </summary>
    public void RetrieveDeviceGoogleAccounts() { }
    public void LoadToken() { }
    public void ShowLeaderBoardsUI() { }
    public void ShowRequestsAccepDialog() { }
}

public class GooglePlusAPI : SA_Singleton<GooglePlusAPI>
{
    public void ClearDefaultAccount() { Engine.Say("sign-in: default account cleared"); }
}

public static class AN_PoupsProxy
{
    public static void showMessage(string title, string message) { Engine.Say("popup: " + title + ": " + message); }
}

public class AndroidMessage
{
    public static AndroidMessage Create(string title, string message)
    {
        Engine.Say("popup: " + title + " " + message);
        return new AndroidMessage();
    }
}

public static class SA_StatusBar
{
    static string line;

    public static string text
    {
        get { return line; }
        set { line = value; Engine.Say("status bar: " + value); }
    }
}

public enum AndroidDialogResult { YES, NO, CLOSED }

public static class AndroidSocialGate
{
    public static void StartShareIntent(string caption, string message, string subject)
    {
        Engine.Say("share sheet: " + caption + " | " + message);
    }
}
