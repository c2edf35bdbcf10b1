/*
 * Drives the menus with host tap, drag, scroll and wait commands, and reads back the screen text
 * host.show prints as lines such as text "Fill" (x, y) or button level (x, y) colour. Some tests
 * seed PlayerPrefs keys first. Others restart the game with PlayerPrefs.Save, Engine.reset and
 * host.boot to show what is kept. Lines printed to the console, such as [music] and [leaderboard],
 * are checked as well.
 */
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class menuTests : play
{
    [Fact]
    public void the_mode_list_slides_wraps_plays_and_remembers_the_mode()
    {
        Assert.Contains("text \"Fill\" (621, 1854)\ntext \"0/2050\"", run("wait 1"));
        // prev wraps from the first mode to the block mode, which shows a best score instead of
        // progress.
        Assert.Contains("text \"1010!\" (621, 1854)\ntext \"Best 0\"", run("tap prev", "wait 1"));
        // A swipe from x 900 to 400 moves on by one mode.
        Assert.Contains("text \"Fill\"", run("down 900 1700", "drag 400 1700", "up 400 1700", "wait 1"));
        Assert.Contains("text \"One Line\"", run("down 900 1700", "drag 400 1700", "up 400 1700", "wait 1"));
        // A tap on the right side, at x 1200, also moves on by one mode.
        Assert.Contains("text \"Connect\" (621, 1854)\ntext \"0/1850\"", run("tap 1200 1400", "wait 1"));
        Assert.Contains("--- level ---", run("tap 621 1240", "wait 1"));
        // After a restart the list opens on the mode chosen last.
        PlayerPrefs.Save();
        Engine.reset();
        host.boot();
        Assert.Contains("text \"Connect\"", run("wait 1"));
        Assert.Contains("--- level ---", run("tap play", "wait 1"));
    }

    [Fact]
    public void difficulties_open_their_levels_three_a_row_and_back_returns()
    {
        // The key is getScore plus mode and difficulty: 01 is mode 0, difficulty 1, shown as
        // 2/500.
        PlayerPrefs.SetInt("pzdomdat.getScore01", 2);
        string modes = run("tap play", "wait 1");
        Assert.Contains("text \"Normal\" (771, 1414)\ntext \"2/500\"", modes);
        Assert.Equal(5, Engine.objects().FindAll(go => go.GetComponent<modecell>()).Count);
        string levels = run("tap 621 1354", "wait 1");
        Assert.Contains("text \"Normal\" (621, 2084)", levels);
        Assert.Contains("button level (261, 1754) #44A3FBFF\ntext \"1\" (261, 1784)\ntext \"Clear\" (261, 1664)", levels);
        Assert.Contains("button level (621, 1754) #44A3FBFF\ntext \"2\" (621, 1784)\ntext \"Clear\"", levels);
        // Two cleared levels show Clear, the third is open without it, and the fourth is grey and
        // locked: clearing n levels opens level n + 1.
        Assert.Contains("button level (981, 1754) #44A3FBFF\ntext \"3\" (981, 1784)\nbutton level (261, 1354) #F2F2F2FF\nimage lock", levels);
        // Tapping the locked level leaves the level list on screen.
        Assert.Contains("--- level ---", run("tap 261 1354", "wait 1"));
        var cells = Engine.objects().FindAll(go => go.GetComponent<diffcell>());
        string scrolled = run("scroll 2800", "wait 1");
        Assert.Contains("button level (261, 1754) #F2F2F2FF\nimage lock (261, 1754)", scrolled);
        Assert.DoesNotContain("text \"1\"", scrolled);
        // Scrolled far down, other rows show locked, yet the number of diffcell objects does not
        // grow.
        Assert.Equal(cells.Count, Engine.objects().FindAll(go => go.GetComponent<diffcell>()).Count);
        // Back at the top, the open level 3 starts as Normal - 3.
        Assert.Contains("text \"Normal - 3\"", run("scroll -2800", "tap 981 1754", "wait 1"));
        Assert.Contains("text \"Normal\" (621, 2084)", run("tap back", "wait 1"));
        Assert.Contains("text \"Difficulty\"", run("tap back", "wait 1"));
        // Back steps out through the level list, the difficulty list and the start screen in turn.
        Assert.Contains("--- start ---", run("tap back", "wait 1"));
    }

    [Fact]
    public void music_sound_and_language_settings_apply_at_once_and_are_kept()
    {
        run("tap settings", "wait 1");
        Assert.Contains("text \"Music OFF\"", run("tap music"));
        // Music off stops the music at once.
        Assert.Contains("[music] stop", printed.ToString());
        Assert.Equal("off", find<setscp>().mbt.sprite.name);
        Assert.Contains("text \"Sound OFF\"", run("tap sound"));
        string screen = run("tap chinese");
        Assert.Contains("text \"設定\"", screen);
        Assert.Contains("text \"音效 關\"", screen);
        Assert.Contains("text \"填滿\" (621, 1854)", screen);
        Assert.Contains("text \"開始\"", screen);
        run("tap close", "wait 1");
        // Counts the sound lines printed so far, to show none are added after the restart with
        // sound off.
        int before = printed.ToString().Split("[sound]").Length;
        PlayerPrefs.Save();
        Engine.reset();
        host.boot();
        Assert.Contains("text \"填滿\"", run("tap stats", "wait 1"));
        Assert.Equal(before, printed.ToString().Split("[sound]").Length);
        Assert.DoesNotContain("[music] bgm", printed.ToString().Substring(printed.ToString().LastIndexOf("[sign-in]")));
        run("tap close", "wait 1", "tap settings", "wait 1", "tap music");
        // Switching music back on plays the bgm on loop.
        Assert.Contains("[music] bgm (loop)", printed.ToString().Substring(printed.ToString().LastIndexOf("[sign-in]")));
    }

    [Fact]
    public void a_first_run_speaks_the_machines_language_and_a_chosen_one_is_kept()
    {
        // With no language chosen, the ko-KR UI culture set before boot gives Korean text.
        CultureInfo.CurrentUICulture = new CultureInfo("ko-KR");
        Engine.reset();
        host.boot();
        Assert.Contains("text \"채우기\" (621, 1854)", run("wait 1"));
        run("tap settings", "wait 1", "tap english", "tap close", "wait 1");
        PlayerPrefs.Save();
        Engine.reset();
        host.boot();
        // English chosen in settings wins over the Korean culture that is still set.
        Assert.Contains("text \"Fill\" (621, 1854)", run("wait 1"));
    }

    [Fact]
    public void stats_show_each_modes_progress_and_the_best_score()
    {
        // getScore13 is One Line, difficulty 3, and the stats show the mode total 7/1200.
        PlayerPrefs.SetInt("pzdomdat.getScore13", 7);
        PlayerPrefs.SetInt("pzdomdat.getBestScore3", 4321);
        string stats = run("tap stats", "wait 1");
        Assert.Contains("text \"Fill\" (371, 1604)\ntext \"Level clear\" (371, 1504)\ntext \"0/2050\"", stats);
        Assert.Contains("text \"One Line\" (371, 1304)\ntext \"Level clear\" (371, 1204)\ntext \"7/1200\"", stats);
        Assert.Contains("text \"1010!\" (371, 704)\ntext \"Best score\" (371, 604)\ntext \"4,321\"", stats);
    }

    [Fact]
    public void the_leaderboard_shows_reported_scores_or_an_alert_when_sign_in_is_refused()
    {
        Appd.reportScore(macros.gcid_block, 88);
        run("tap leaderboard");
        Assert.Contains("[leaderboard] YOUR_GAMES_SERVICE_ID_BLOCK 88", printed.ToString());
        // host signin off makes sign-in fail. The alert's line break is shown as " / ".
        Assert.Contains("text \"Could not reach the leaderboard. / Please sign in and try again.\"", run("signin off", "tap leaderboard", "wait 1"));
        Locale.setLang(1);
        // After ok, the alert comes again in the language now set.
        Assert.Contains("text \"無法連線到排行榜， / 請登入後再試一次。\"", run("tap ok", "wait 1", "tap leaderboard", "wait 1"));
    }

    [Fact]
    public void sharing_writes_the_languages_picture_and_hands_it_on()
    {
        Locale.setLang(2);
        open("game1", 0, 0, 1);
        playdata.sgame = 0;
        // Opens level 2 of Easy in fill and puts the win popup up directly.
        Object.Instantiate(find<levelgame>().win1, find<levelgame>().transform, false);
        run("tap share", "wait 1");
        string file = Path.Combine(Application.temporaryCachePath, "sko.png");
        // Language 2 writes sko.png to the temporary cache, byte for byte the resource of that
        // name.
        Assert.Equal(File.ReadAllBytes(Path.Combine(System.AppContext.BaseDirectory, "Resources", "sko.png")), File.ReadAllBytes(file));
        Assert.Contains("[share] subject \"Share to\" text \"Play Brainzzz play.google.com/store/apps/details?id=com.brainzzz.puzzle\" file " + file, printed.ToString());
    }

    [Fact]
    public void a_popup_slides_in_over_the_shadow_and_closing_it_restores_the_screen()
    {
        run("tap stats");
        var stats = find<statscp>().transform;
        // Right after the tap the popup is still above the screen and the shadow is on; a second
        // later it rests at the origin.
        Assert.True(stats.localPosition.y > 1000);
        Assert.True(find<shadow>().shad.activeSelf);
        run("wait 1");
        Assert.True(stats.localPosition.magnitude < 0.01f);
        // host.hit finds nothing at (621, 604) while the popup is up, and finds something again
        // once it closes.
        Assert.Null(host.hit(new Vector3(621, 604)));
        run("tap close", "wait 1");
        Assert.Null(find<statscp>());
        Assert.False(find<shadow>().shad.activeSelf);
        Assert.NotNull(host.hit(new Vector3(621, 604)));
    }

    [Fact]
    public void translations_are_read_key_by_key_and_an_unknown_key_is_shown_as_it_is()
    {
        Locale.setLang(0);
        Assert.Equal("Could not reach the leaderboard.\nPlease sign in and try again.", Locale.getTranslation(macros.err_gc));
        Assert.Equal("Hints (%d)", Locale.getTranslation("Hints (%d)"));
        // An unknown key comes back as it is, with ## turned into a line break.
        Assert.Equal("No such\nkey", Locale.getTranslation("No such##key"));
        Locale.setLang(5);
        // Language 5 gives this key in Korean.
        Assert.Equal("힌트 (%d)", Locale.getTranslation("Hints (%d)"));
    }

    [Fact]
    public void totals_and_progress_strings_per_mode()
    {
        // Fill's 4 x 500 + 50 = 2050, line's 5 x 240 = 1200 and connect's 250 + 4 x 400 = 1850
        // match the counts the generator writes; mode 3 gives 1200.
        Assert.Equal(new[] { 2050, 1200, 1850, 1200 }, System.Array.ConvertAll(new[] { 0, 1, 2, 3 }, playdata.getTotalGame));
        PlayerPrefs.SetInt("pzdomdat.getScore24", 3);
        PlayerPrefs.SetInt("pzdomdat.getBestScore3", 1234567);
        Assert.Equal("3/1850", playdata.getScoreString(2));
        // Mode 3's string is its best score with commas.
        Assert.Equal("1,234,567", playdata.getScoreString(3));
        // getAllScore counts cleared levels only; the mode 3 best score is not added.
        Assert.Equal(3, playdata.getAllScore());
    }
}
