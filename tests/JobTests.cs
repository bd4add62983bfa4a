/*
 * Drives the game through Play's helpers: each test begins from Host.Start, sends typed commands
 * (button calls, key presses, frame counts) through Run, then reads back PlayerPrefs, UI text,
 * sprites, canvas flags and per-source play counts on the Main Camera. Menu tests act on the first
 * scene. Play-scene tests either call Play0 or Play1 and wait 62 frames, or use Play.Start, which
 * also waits for IsBatDau. Ad, link and leaderboard calls are checked through the console output
 * that Run and Output capture. Tests share PlayerPrefs and scene state, so Play.cs disables
 * parallel runs.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

// One test a job.
public class JobTests
{
    [Fact]
    public void MenuOpensWithDefaultsTheSongListAndABanner()
    {
        // Host.Start runs inside Output so that the banner message it prints can be checked.
        string output = Output(Host.Start);
        Assert.Equal(1000, PlayerPrefs.GetInt("Diamonds"));
        Assert.Equal(1, PlayerPrefs.GetInt("EasyMode"));
        Assert.Equal(1, PlayerPrefs.GetInt("BaiChon"));
        // Sort order 6 is the default, and under it rows 1 to 10 show song codes 1 to 10 in order.
        Assert.Equal(6, PlayerPrefs.GetInt("CachSapXep"));
        Assert.Equal(new[] { "1", "2", "3", "4", "5", "6", "7", "8", "9", "10" }, Codes());
        Assert.Equal("Ode to Joy", Text("SongName2"));
        Assert.Equal("Beethoven", Text("ArtiName2"));
        // Row 1 starts locked and not a favourite: buy and try are shown and play is hidden.
        Assert.Equal("UnFavo", Image("Favorite1").sprite.name);
        Assert.True(Image("ButtoBuy1").enabled && Image("ButtoTry1").enabled);
        Assert.False(Image("ButtPlay1").enabled);
        Assert.Equal("1000", Text("TextDiamonds"));
        // The enjoy dialog stays closed on a fresh start; RuleTests shows when it opens.
        Assert.False(On("CanvasED"));
        Assert.Contains("banner defaultBanner shown", output);
    }

    [Fact]
    public void ListeningPlaysTheSongsNotesAtItsTempo()
    {
        Host.Start();
        // ButtonListenCL takes a row's name label, and row 2 holds Ode to Joy. After 60 frames no
        // note has sounded yet.
        Run("call ButtonListenCL SongName2", "frames 60");
        // Menu sources are indexed as key times four plus five, and the second E is expected on
        // the next source along.
        Assert.Equal(0, Played(28 * 4 + 5));
        Run("frames 30");
        // Ode to Joy opens with two E's ('u', key 28), one beat each 0.2 s after a second's wait.
        Assert.Equal(1, Played(28 * 4 + 5));
        Assert.Equal(1, Played(28 * 4 + 6));
    }

    [Fact]
    public void BuyingASongSpends999DiamondsAndUnlocksPlay()
    {
        Host.Start();
        // 1000 diamonds minus 999 leaves 1. Ownership is stored as Buy3, and only the play button
        // stays visible.
        Run("call ButtonBuyCL ButtoBuy3");
        Assert.Equal(1, PlayerPrefs.GetInt("Diamonds"));
        Assert.Equal(1, PlayerPrefs.GetInt("Buy3"));
        Assert.Equal("1", Text("TextDiamonds"));
        Assert.True(Image("ButtPlay3").enabled);
        Assert.False(Image("ButtoBuy3").enabled || Image("ButtoTry3").enabled);
        Assert.Equal(1, Played(4));
    }

    [Fact]
    public void PlayFadesTheScreenThenLoadsScene1()
    {
        Host.Start();
        // Buying first unlocks play. About 30 frames into the fade, alpha is near half and the
        // menu is still loaded; 32 frames later scene 1 holds ScriptPlay1.
        Run("call ButtonBuyCL ButtoBuy3", "call ButtonPlayCL ButtPlay3", "frames 30");
        Assert.NotNull(Script<ScriptMenu>());
        Assert.InRange(Image("ImageFade").color.a, 0.4f, 0.6f);
        Run("frames 32");
        Assert.NotNull(Script<ScriptPlay1>());
        Assert.Equal(0, PlayerPrefs.GetInt("Try"));
        Assert.StartsWith("Fur Elise", Text("TextSongName"));

        // Play1 from the menu selects hard mode, so EasyMode is written as 0.
        Host.Start();
        Run("call Play1", "frames 62");
        Assert.Equal(0, PlayerPrefs.GetInt("EasyMode"));
        Assert.Equal("HARD MODE", Text("TextModeMN"));
    }

    [Fact]
    public void TryingALockedSongShowsAVideoThenPlaysWithoutCountdownOrReplay()
    {
        Host.Start();
        // The test waits 65 frames before tapping Try, and the rewarded video message appears in
        // the output of that run.
        string output = Run("frames 65", "call ButtonTryCL ButtoTry2");
        Assert.Contains("rewarded video shown", output);
        // 125 frames later the play scene is open with Try set to 1, and replay and restart are
        // hidden.
        Run("frames 125");
        ScriptPlay1 play = Script<ScriptPlay1>();
        Assert.Equal(1, PlayerPrefs.GetInt("Try"));
        Assert.StartsWith("Ode to Joy", Text("TextSongName"));
        Assert.False(Image("ButtonReplay").enabled || Image("ButtonRestart").enabled);
        Assert.False(GameObject.Find("TextRestart").GetComponent<UnityEngine.UI.Text>().enabled);
        Assert.Equal("PlayTry", Image("ButtonPlayT").sprite.name);
        // Even after 300 frames the countdown text stays empty and play has not begun: a try
        // starts only when ButtonPlayT is pressed.
        Run("frames 300");
        Assert.Equal("", Text("TextDemNguoc"));
        Assert.False(play.IsBatDau);
        Run("call ButtonPlay ButtonPlayT");
        Assert.True(play.IsBatDau);
        Assert.False(On("CanvasGuide"));
    }

    [Fact]
    public void FavouriteMarksAndUnmarks()
    {
        Host.Start();
        // Each call toggles both the Favorite4 flag and the sprite, so two calls return to
        // unmarked.
        Run("call ButtonFavoriteCL Favorite4");
        Assert.Equal(1, PlayerPrefs.GetInt("Favorite4"));
        Assert.Equal("Favo", Image("Favorite4").sprite.name);
        Run("call ButtonFavoriteCL Favorite4");
        Assert.Equal(0, PlayerPrefs.GetInt("Favorite4"));
        Assert.Equal("UnFavo", Image("Favorite4").sprite.name);
    }

    [Fact]
    public void SortDialogReordersTheList()
    {
        Host.Start();
        // ReSort opens the dialog. Picking SortBtt3 closes it, stores order 3, and puts song 10,
        // Lullaby, in row 1.
        Run("call ReSort");
        Assert.True(On("CanvasSort"));
        Run("call SortBttCL SortBtt3");
        Assert.False(On("CanvasSort"));
        Assert.Equal(3, PlayerPrefs.GetInt("CachSapXep"));
        Assert.Equal("10", Text("SongCode1"));
        Assert.Equal("Lullaby", Text("SongName1"));
    }

    [Fact]
    public void WatchingAnAdEarns100Diamonds()
    {
        Host.Start();
        // No closes the dialog without a reward. Yes closes it too, and 61 frames later the
        // interstitial shows and pays 100: 1000 becomes 1100.
        Run("call WatchADSCL");
        Assert.True(On("CanvasADS"));
        Run("call AdsNoCL");
        Assert.False(On("CanvasADS"));
        Run("call WatchADSCL", "call AdsYesCL");
        Assert.False(On("CanvasADS"));
        string output = Run("frames 61");
        Assert.Contains("interstitial shown", output);
        Assert.Equal(1100, PlayerPrefs.GetInt("Diamonds"));
        Assert.Equal("1100", Text("TextDiamonds"));
        // An interstitial that is ready already is shown and pays at once.
        admob.Admob.Instance().loadInterstitial();
        Run("frames 61", "call AdsYesCL");
        Assert.Equal(1200, PlayerPrefs.GetInt("Diamonds"));
    }

    [Fact]
    public void BackKeyTogglesTheQuitDialogAndQuitEnds()
    {
        Host.Start();
        // Escape is read on the next frame, and a second press closes the quit dialog again.
        Run("key Escape", "frames 1");
        Assert.True(On("CanvasQuit"));
        Run("key Escape", "frames 1");
        Assert.False(On("CanvasQuit"));
        // With the ads dialog open, Escape only closes it and does not open the quit dialog.
        Run("call WatchADSCL", "key Escape", "frames 1");
        Assert.False(On("CanvasADS") || On("CanvasQuit"));
        Run("call QuitMeNu");
        Assert.True(On("CanvasQuit"));
        Run("call ResumeClick");
        Assert.False(On("CanvasQuit"));
        // A handler on Application.quitting shows that QuitCL quits. It is removed afterwards so
        // later tests are not affected.
        bool quit = false;
        System.Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        Run("call QuitCL");
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void LinksOpenTheirAddresses()
    {
        Host.Start();
        // Each link button prints an OpenURL line. YesEd also counts SoLanYes and closes the
        // dialog, and NoEd counts SoLanNo.
        Assert.Contains("OpenURL market://details?id=beldavio.pianoexotiles", Run("call RateClick"));
        Assert.Contains("OpenURL https://play.google.com/store/apps/developer?id=BeldaVio", Run("call MoreGameClick"));
        Assert.Contains("OpenURL market://details?id=beldavio.pianokpoptiles", Run("call YesEd"));
        Assert.Equal(1, PlayerPrefs.GetInt("SoLanYes"));
        Assert.False(On("CanvasED"));
        Run("call NoEd");
        Assert.Equal(1, PlayerPrefs.GetInt("SoLanNo"));
    }

    [Fact]
    public void LeaderboardSubmitsBothBestsUnderGPGSIds()
    {
        Host.Start();
        // The bests are set just before TopClick. The hard best is submitted, and the easy board
        // is shown because easy is the default mode.
        PlayerPrefs.SetInt("HardHighScore", 40);
        PlayerPrefs.SetInt("EasyHighScore", 25);
        string output = Run("call TopClick");
        Assert.Contains("Leaderboard " + GPGSIds.leaderboard_top_hard + ": submitted 40", output);
        Assert.Contains("Leaderboard " + GPGSIds.leaderboard_top_easy + " shown: best 25", output);
    }

    [Fact]
    public void PlayScreenOpensAndTheCountdownStartsPlay()
    {
        Host.Start();
        // 62 frames load the play scene with the guide shown. After 62 more the count reads "3"
        // and ImageRotate's sound plays once; 183 frames later it reads "Go!", and play begins
        // only after another 60.
        Run("call Play0", "frames 62");
        Assert.Equal("Twinkle Twinkle Little Star\n\rTraditional", Text("TextSongName"));
        Assert.Equal("EASY MODE", Text("TextModeMN"));
        Assert.Equal("CHANGE TO HARD MODE", Text("TextModeBTT"));
        Assert.Equal("1000", Text("TextDiamonds"));
        Assert.True(On("CanvasGuide"));
        Run("frames 62");
        Assert.Equal("3", Text("TextDemNguoc"));
        Assert.Equal(1, GameObject.Find("ImageRotate").GetComponent<AudioSource>().timesPlayed);
        Run("frames 183");
        Assert.Equal("Go!", Text("TextDemNguoc"));
        Assert.False(Script<ScriptPlay1>().IsBatDau);
        Run("frames 60");
        Assert.True(Script<ScriptPlay1>().IsBatDau);
        Assert.False(On("CanvasGuide"));
    }

    [Fact]
    public void NotesFallInTheirLanesFasterAsTheScoreGrows()
    {
        ScriptPlay1 play = Start();
        Run("frames 20");
        ScriptNote note = FirstNote();
        // The lane sets x as -270 + 180 × lane, so lanes 0 to 3 sit at -270, -90, 90 and 270.
        Assert.Equal(-270 + 180 * play.CloneArray[0], note.transform.position.x);
        float y = note.transform.position.y;
        Run("frames 10");
        // At the starting speed a note falls 140 units in 10 frames, compared to one decimal
        // place.
        Assert.Equal(y - 140, note.transform.position.y, 1);
        // With the score set to 500, one frame later the spawn interval is 0.255 × 0.75 = 0.19125
        // and the move speed is 840 × 1.25 = 1050.
        play.CurrentScore = 500;
        Run("frames 1");
        Assert.Equal(0.75f * 0.255f, play.TocDoSinh, 4);
        Assert.Equal(1.25f * 840, play.TocDoDiChuyen, 1);
    }

    [Fact]
    public void APerfectTapScoresThreePlaysTheBeatAndBursts()
    {
        Start();
        // TapWhen taps the first note's lane once it is in the perfect zone, and TextTG then shows
        // 3.
        TapWhen(n => n.isPerfect);
        Run("frames 1");
        Assert.Equal("3", Text("TextTG"));
        Assert.Equal("Perfect", Image("ImagePerfect").sprite.name);
        // The first beat is the chord "tu": keys 24 and 28, eight sources each from 4.
        Assert.Equal(1, Played(24 * 8 + 4));
        Assert.Equal(1, Played(28 * 8 + 4));
        // The StarNote burst appears within 3 frames of the tap.
        Run("frames 3");
        Assert.NotNull(GameObject.Find("StarNote(Clone)"));
    }

    [Fact]
    public void AWrongLaneEndsTheGame()
    {
        ScriptPlay1 play = Start();
        // A perfect tap scores 3, then a tap one lane to the right ends the game. ButtonClickIndex
        // is the tapped lane, which turns Red or White.
        ScoreThreeThenFail();
        Assert.True(play.isGameOver);
        Run("frames 1");
        Assert.Equal(1, Played(100));
        Assert.Equal(1, Played(180));
        Assert.Equal(1, Played(260));
        // The final score is added to diamonds: 1000 + 3 = 1003.
        Assert.Equal(1003, PlayerPrefs.GetInt("Diamonds"));
        Assert.Equal("1003", Text("TextDiamonds"));
        string lane = "ImageBTT" + play.ButtonClickIndex;
        Assert.Contains(Image(lane).sprite.name, new[] { "Red", "White" });
        // The interstitial shows within 200 frames but not again in the next 300. By then notes
        // are cleared and the game over canvas shows score 3 as a new easy best.
        string output = Run("frames 200");
        Assert.Contains("interstitial shown", output);
        Assert.DoesNotContain("interstitial shown", Run("frames 300"));
        Assert.Null(GameObject.Find("Note(Clone)"));
        Assert.True(On("CanvasGO"));
        Assert.Equal("3", Text("TextScore"));
        Assert.Equal("NEW BEST", Text("TextHighScore"));
        Assert.Equal(3, PlayerPrefs.GetInt("EasyHighScore"));
        Assert.Equal(1, Played(3));
    }

    [Fact]
    public void AroundPlayModePauseLinksReplayAndBackToTheMenu()
    {
        Start();
        // ButtModeCL in the play scene switches to hard and stores EasyMode 0.
        Run("call ButtModeCL");
        Assert.Equal(0, PlayerPrefs.GetInt("EasyMode"));
        Assert.Equal("HARD MODE", Text("TextModeMN"));
        // Escape pauses with timeScale 0, and ResumeClick sets it back to 1.
        Run("key Escape", "frames 1");
        Assert.True(On("CanvasQuit"));
        Assert.Equal(0, Time.timeScale);
        Run("call ResumeClick");
        Assert.False(On("CanvasQuit"));
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("OpenURL market://details?id=example.pianogame", Run("call RateClick"));
        Assert.Contains("developer?id=ExampleStudio", Run("call MoreGameClick"));
        Assert.Contains("Leaderboard " + GPGSIds.leaderboard_top_easy + " shown", Run("call TopClick"));

        ScriptPlay1 first = Script<ScriptPlay1>();
        // Replay reloads the scene with a new ScriptPlay1 and keeps hard mode.
        Run("call ButtonReplay", "frames 62");
        Assert.NotSame(first, Script<ScriptPlay1>());
        Assert.Equal("HARD MODE", Text("TextModeMN"));
        // More songs returns to the menu with MenuMode 1. Home, pressed from the paused quit
        // dialog, returns with MenuMode 0 and timeScale back at 1.
        Run("call ButtonMoreSong", "frames 62");
        Assert.NotNull(Script<ScriptMenu>());
        Assert.Equal(1, PlayerPrefs.GetInt("MenuMode"));
        Run("call Play0", "frames 62", "key Escape", "frames 1", "call ButtonHome", "frames 62");
        Assert.NotNull(Script<ScriptMenu>());
        Assert.Equal(0, PlayerPrefs.GetInt("MenuMode"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void StarsRiseAndTheGradientChangesColour()
    {
        Start();
        // A star exists right after play starts and moves up within 2 frames.
        GameObject star = GameObject.Find("Star(Clone)");
        float y = star.transform.position.y;
        Run("frames 2");
        Assert.True(star.transform.position.y > y);
        // Gradient colours are read at mesh vertices 0 and 2. After 400 frames vertex 0 of a fresh
        // read differs from the first.
        UIVertex[] mesh = Image("Background").mesh;
        Assert.Equal(new Color32(255, 0, 191, 255), mesh[0].color);
        Assert.Equal(new Color32(51, 153, 153, 255), mesh[2].color);
        Run("frames 400");
        Assert.NotEqual(mesh[0].color, Image("Background").mesh[0].color);
    }
}
