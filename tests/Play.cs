using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the game as a user of host/ does: typed commands on host/'s own scenes.
static class Play
{
    public static string Output(Action action)
    {
        TextWriter old = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(old); }
        return output.ToString();
    }

    public static string Run(params string[] commands) => Output(() => { foreach (string c in commands) Host.Command(c); });

    public static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
    public static bool On(string name) => GameObject.Find(name).GetComponent<Canvas>().enabled;
    public static Image Image(string name) => GameObject.Find(name).GetComponent<Image>();
    public static T Script<T>() => GameObject.Find("Main Camera").GetComponent<T>();
    public static int Played(int index) => GameObject.Find("Main Camera").GetComponents<AudioSource>()[index].timesPlayed;
    public static string[] Codes() => Enumerable.Range(1, 10).Select(i => Text("SongCode" + i)).ToArray();

    // Opens the menu, picks a mode (Play0 easy, Play1 hard) and waits for the countdown to start play.
    public static ScriptPlay1 Start(string mode = "Play0")
    {
        Host.Start();
        Run("call " + mode, "frames 62");
        ScriptPlay1 play = Script<ScriptPlay1>();
        for (int i = 0; i < 400 && !play.IsBatDau; i++) Run("frames 1");
        Assert.True(play.IsBatDau);
        return play;
    }

    public static ScriptNote FirstNote()
    {
        ScriptPlay1 play = Script<ScriptPlay1>();
        return Engine.Objects.Select(g => g.GetComponent<ScriptNote>())
            .FirstOrDefault(n => n != null && n.NoteIndex == play.FirstIndex && !n.IsDeath);
    }

    // Runs frames until the first note is ready, then taps its lane (or the lane shift to its right).
    public static ScriptNote TapWhen(Func<ScriptNote, bool> ready, int shift = 0)
    {
        ScriptPlay1 play = Script<ScriptPlay1>();
        for (int i = 0; i < 600; i++)
        {
            ScriptNote note = FirstNote();
            if (note != null && ready(note))
            {
                Run("call button" + (play.CloneArray[play.FirstIndex] + shift) % 4 + "Click", "frames 1");
                return note;
            }
            Run("frames 1");
        }
        throw new Exception("no note came");
    }

    // A perfect tap, then a wrong lane: game over with a score of 3.
    public static void ScoreThreeThenFail()
    {
        TapWhen(n => n.isPerfect);
        TapWhen(n => true, 1);
    }
}
