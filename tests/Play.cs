using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Form = FigureGroup.FigureForm;

// The engine stand-in is one per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the example does, on a fresh device.</summary>
static class Play
{
    /// <summary>No PlayerPrefs, an empty store account and leaderboard; prefs may set some first.</summary>
    public static Scene Launch(int seed = 1, Action prefs = null)
    {
        SA_Singleton<GooglePlayManager>.Instance.ResetLeaderBoard("");
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        AndroidInAppPurchaseManager.Paid.Clear();
        AndroidInAppPurchaseManager.Owned.Clear();
        UnityEngine.Random.InitState(seed);
        prefs?.Invoke();
        return Open();
    }

    public static Scene Open()
    {
        Scene s = Scene.Build();
        Engine.Run(3);
        return s;
    }

    /// <summary>Closes the app and opens it again.</summary>
    public static Scene Restart()
    {
        Engine.Reset();
        return Open();
    }

    public static void Do(Scene s, string command)
    {
        Assert.Null(s.Execute(command));
    }

    /// <summary>
    /// Launches with this game saved (rows from the top, as the screen prints them) and presses Play,
    /// which resumes it.
    /// </summary>
    public static Scene Resume(string[] rows, int score, Form left, Form bottom, Form right, Action prefs = null)
    {
        Scene s = Launch(prefs: () =>
        {
            string map = "";
            for (int y = 0; y < 10; y++)
                for (int x = 0; x < 10; x++)
                    map += (int)Enum.GetValues<GeneratorMap.ColorNode>().First(c => Scene.CellChar(c) == rows[9 - y][x]) + "^";
            PlayerPrefs.SetString("MapReserv", map);
            PlayerPrefs.SetString("FigureReserv", (int)left + "^" + (int)bottom + "^" + (int)right);
            PlayerPrefs.SetInt("ScoreReserv", score);
            prefs?.Invoke();
        });
        Do(s, "click play");
        return s;
    }

    public static string[] Board(Scene s)
    {
        return Enumerable.Range(0, 10).Select(i => s.BoardRow(9 - i)).ToArray();
    }

    public static string[] Open10()
    {
        return Enumerable.Repeat("..........", 10).ToArray();
    }

    /// <summary>
    /// Every cell busy but two a row and two a column, none of them side by side: only a dot fits.
    /// </summary>
    public static string[] Diagonal()
    {
        string[] rows = Enumerable.Repeat("rrrrrrrrrr", 10).ToArray();
        for (int y = 0; y < 10; y++) rows = Set(Set(rows, y, y, '.'), (y + 5) % 10, y, '.');
        return rows;
    }

    /// <summary>The rows with cell (x, y) set to c.</summary>
    public static string[] Set(string[] rows, int x, int y, char c)
    {
        string[] copy = (string[])rows.Clone();
        char[] row = copy[9 - y].ToCharArray();
        row[x] = c;
        copy[9 - y] = new string(row);
        return copy;
    }

    public static bool Said(string part)
    {
        return Engine.Log.Any(l => l.Contains(part));
    }
}
