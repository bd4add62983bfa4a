/*
 * Checks the rules the job tests rely on: the sort orders, favourite and artist filters, buying
 * without enough diamonds, the note-string parser, scoring zones, chords in hard mode, losing,
 * star levels and per-mode bests, and when the enjoy dialog opens. Each test starts from
 * Host.Start or Play.Start and reads results back through Play's helpers.
 */
using UnityEngine;
using Xunit;
using static Play;

// The rules and error paths that the jobs rest on.
public class RuleTests
{
    [Fact]
    public void TheSixSortOrders()
    {
        // SortBtt1 and SortBtt2 each give a fixed order of codes. ButtonFavoriteMenu switches to
        // order 4.
        Host.Start();
        Run("call SortBttCL SortBtt1");
        Assert.Equal(new[] { "6", "7", "3", "9", "10", "4", "5", "2", "8", "1" }, Codes());
        Run("call SortBttCL SortBtt2");
        Assert.Equal(new[] { "5", "3", "2", "10", "6", "8", "7", "9", "4", "1" }, Codes());
        Run("call ButtonFavoriteCL Favorite1", "call ButtonFavoriteCL Favorite9", "call ButtonFavoriteMenu");
        Assert.Equal(4, PlayerPrefs.GetInt("CachSapXep"));
        // Rows 1 and 9 held songs 5 and 4: favourites come first, by name.
        Assert.Equal(new[] { "4", "5" }, Codes()[..2]);
        // Under order 3, row 3 holds song 8, so buying there sets Buy8: ownership is keyed by song
        // code, not by row. After order 5, song 8 sits in row 1 with play enabled.
        Run("call SortBttCL SortBtt3", "call ButtonBuyCL ButtoBuy3", "call SortBttCL SortBtt5");
        Assert.Equal("8", Text("SongCode1"));
        Assert.Equal(1, PlayerPrefs.GetInt("Buy8"));
        Assert.True(Image("ButtPlay1").enabled);
        Assert.Equal("Mozart", Text("SortName9"));
        // SortBtt9 is labelled Mozart. Choosing it and then MoreSongClick stores the artist, and
        // only Mozart songs fill the top rows.
        Run("call SortBttCL SortBtt9", "call MoreSongClick");
        Assert.Equal("Mozart", PlayerPrefs.GetString("Artist"));
        Assert.Equal(new[] { "Mozart", "Mozart" }, new[] { Text("ArtiName1"), Text("ArtiName2") });
        Assert.NotEqual("Mozart", Text("ArtiName3"));
        Assert.True(On("CanvasSong"));
    }

    [Fact]
    public void BuyingWithTooFewDiamondsOpensTheAdsDialogAndBuysNothing()
    {
        Host.Start();
        // The first purchase leaves 1 diamond. The second cannot be paid, so the ads dialog opens
        // and nothing changes.
        Run("call ButtonBuyCL ButtoBuy1", "call ButtonBuyCL ButtoBuy2");
        Assert.True(On("CanvasADS"));
        Assert.Equal(0, PlayerPrefs.GetInt("Buy2"));
        Assert.Equal(1, PlayerPrefs.GetInt("Diamonds"));
        Assert.True(Image("ButtoBuy2").enabled);
    }

    [Fact]
    public void CharToNumAndTheNotesLineParser()
    {
        Host.Start();
        ScriptMenu menu = Script<ScriptMenu>();
        // CharToNum maps a note character to a two-digit key string, with '-' giving "99".
        Assert.Equal("00", menu.CharToNum('1'));
        Assert.Equal("24", menu.CharToNum('t'));
        Assert.Equal("60", menu.CharToNum('m'));
        Assert.Equal("99", menu.CharToNum('-'));
        // Listening to row 1 parses 48 beats. Beat 0 is "2428", the keys 24 and 28 joined, and
        // MotHai holds its note count of 2.
        Run("call ButtonListenCL SongName1");
        Assert.Equal(48, menu.DoDaiBai);
        Assert.Equal("2428", menu.BaiDuocChon[0]);
        Assert.Equal(new[] { 2, 1, 0 }, new[] { menu.MotHai[0], menu.MotHai[1], menu.MotHai[7] });

        // The play scene parses the same song, but in easy mode the chord's count is 1. Hard mode
        // keeps 2.
        ScriptPlay1 play = Start();
        Assert.Equal("24", play.CharToNum('t'));
        Assert.Equal(48, play.DoDaiBai);
        Assert.Equal("2428", play.BaiDuocChon[0]);
        Assert.Equal(new[] { 1, 1, 0 }, new[] { play.MotHai[0], play.MotHai[1], play.MotHai[7] });
        play = Start("Play1");
        Assert.Equal(new[] { 2, 1, 0 }, new[] { play.MotHai[0], play.MotHai[1], play.MotHai[7] });
    }

    [Fact]
    public void HardModeChordsFallAsPairsInAdjacentLanesAndPlayTheirNotesInTurn()
    {
        // In hard mode a chord falls as two notes in adjacent lanes. The first (TypeId 1) sounds
        // only key 24 and the second (TypeId 2) sounds key 28, and two perfect taps give 3 + 3 =
        // 6.
        ScriptPlay1 play = Start("Play1");
        Run("frames 20");
        Assert.Equal(play.CloneArray[0] + 1, play.CloneArray[1]);
        ScriptNote first = TapWhen(n => n.isPerfect);
        Assert.Equal(1, first.TypeId);
        Assert.Equal(1, Played(24 * 8 + 4));
        Assert.Equal(0, Played(28 * 8 + 4));
        ScriptNote second = TapWhen(n => n.isPerfect);
        Assert.Equal(2, second.TypeId);
        Assert.Equal(1, Played(28 * 8 + 4));
        Assert.Equal(6, play.CurrentScore);
        Assert.False(play.isGameOver);
    }

    [Fact]
    public void ScoresByTriggerZone()
    {
        ScriptPlay1 play = Start();
        // Zones score in turn: above y 500 gives 1, good gives 2 with "Great", perfect gives 3,
        // and low but not good gives 1, so the total runs 1, 3, 6, 7.
        TapWhen(n => n.transform.position.y > 500);
        Assert.Equal(1, play.CurrentScore);
        TapWhen(n => n.isGood);
        Assert.Equal(3, play.CurrentScore);
        Run("frames 1");
        Assert.Equal("Great", Image("ImagePerfect").sprite.name);
        TapWhen(n => n.isPerfect);
        Assert.Equal(6, play.CurrentScore);
        TapWhen(n => !n.isGood && n.transform.position.y < -330);
        Assert.Equal(7, play.CurrentScore);
    }

    [Fact]
    public void ANoteThatReachesItsButtonEndsTheGame()
    {
        ScriptPlay1 play = Start();
        ScriptNote note = null;
        // Nothing is tapped, so the first note reaches its button and ButtonClickIndex is that
        // note's lane. A score of 0 leaves diamonds at 1000 and the best at 0.
        for (int i = 0; i < 300 && !play.isGameOver; i++)
        {
            note = note ?? FirstNote();
            Run("frames 1");
        }
        Assert.True(play.isGameOver);
        Assert.Equal(play.CloneArray[note.NoteIndex], play.ButtonClickIndex);
        Assert.Equal(1000, PlayerPrefs.GetInt("Diamonds"));
        Run("frames 200");
        Assert.Equal("BEST: 0", Text("TextHighScore"));
        Assert.Equal(1, Played(1));
    }

    [Fact]
    public void StarLevelsRisePast500_1000And2000ButNotInTryMode()
    {
        // A score of 500 stays at Star0. Scores 501, 1001 and 2001 give Star1 to Star3 and store
        // level + 1 in Buy1, so 2, 3 and then 4. Back in the menu under order 3, row 10 shows
        // Star3.
        ScriptPlay1 play = Start();
        play.CurrentScore = 500;
        Run("frames 1");
        Assert.Equal("Star0", Image("ImageStar").sprite.name);
        foreach (int level in new[] { 1, 2, 3 })
        {
            play.CurrentScore = new[] { 0, 501, 1001, 2001 }[level];
            Run("frames 1");
            Assert.Equal("Star" + level, Image("ImageStar").sprite.name);
            Assert.Equal(level + 1, PlayerPrefs.GetInt("Buy1"));
        }
        Run("call ButtonHome", "frames 62", "call SortBttCL SortBtt3");
        Assert.Equal("Star3", Image("ImageSta10").sprite.name);

        // In try mode even 2001 leaves Star0, and Buy2 stays 0.
        Host.Start();
        Run("frames 65", "call ButtonTryCL ButtoTry2", "frames 125");
        play = Script<ScriptPlay1>();
        play.CurrentScore = 2001;
        Run("frames 1");
        Assert.Equal("Star0", Image("ImageStar").sprite.name);
        Assert.Equal(0, PlayerPrefs.GetInt("Buy2"));
    }

    [Fact]
    public void NewBestIsKeptPerMode()
    {
        Start();
        // An easy best of 50 survives a score of 3. After switching to hard and replaying, 3
        // becomes the hard best while the easy best stays 50.
        PlayerPrefs.SetInt("EasyHighScore", 50);
        ScoreThreeThenFail();
        Run("frames 200");
        Assert.Equal("BEST: 50", Text("TextHighScore"));
        Assert.Equal("EASY MODE", Text("TextMode"));
        Run("call ButtModeCL", "call ButtonReplay", "frames 62");
        ScriptPlay1 play = Script<ScriptPlay1>();
        for (int i = 0; i < 400 && !play.IsBatDau; i++) Run("frames 1");
        ScoreThreeThenFail();
        Run("frames 200");
        Assert.Equal("NEW BEST", Text("TextHighScore"));
        Assert.Equal("HARD MODE", Text("TextMode"));
        Assert.Equal(3, PlayerPrefs.GetInt("HardHighScore"));
        Assert.Equal(50, PlayerPrefs.GetInt("EasyHighScore"));
    }

    [Fact]
    public void TheEnjoyDialogOpensAfterMoreThanThreePlaysUntilTwoNos()
    {
        Host.Start();
        // The dialog stays closed through four round trips and opens after the fourth. The first
        // No lets it return after the next play; the second No keeps it closed.
        for (int play = 1; play <= 4; play++)
        {
            Assert.False(On("CanvasED"));
            Run("call Play0", "frames 62", "call ButtonHome", "frames 62");
        }
        Assert.True(On("CanvasED"));
        Run("call NoEd", "call Play0", "frames 62", "call ButtonHome", "frames 62");
        Assert.True(On("CanvasED"));
        Run("call NoEd", "call Play0", "frames 62", "call ButtonHome", "frames 62");
        Assert.False(On("CanvasED"));
    }
}
