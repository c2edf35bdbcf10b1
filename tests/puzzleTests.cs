/*
 * Plays fill, one line and connect in the game1 scene by tracing a finger over the dots each level
 * draws, then checks moves, hints, wins and what a win unlocks and records. Solutions come from
 * the level files: dots are taken in drawing order, and line and connect text is split the way the
 * generator writes it. State the screen does not show, such as moves, steps and trying, is read
 * through field and count.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class puzzleTests : play
{
    // a Connect level's paths, cell by cell, where their dots are drawn
    static List<List<Vector3>> paths(int index)
    {
        var dots = where("dot(Clone)");
        var result = new List<List<Vector3>>();
        int at = 0;
        foreach (var piece in level("unitylink", index).Split('#'))
        {
            // Each '#' piece has two letters per cell, so a 6-letter piece takes the next 3 dots.
            // This needs the dots drawn in the level's cell order.
            result.Add(dots.GetRange(at, piece.Length / 2));
            at += piece.Length / 2;
        }
        return result;
    }

    void winFill(int diff, int game)
    {
        open("game1", 0, diff, game);
        host.run("wait 1");
        // Tracing every dot in drawing order solves the level, which holds only while fill dots
        // are drawn along the solution path.
        trace(where("dot(Clone)"));
        host.run("wait 1");
    }

    [Fact]
    public void fill_first_level_shows_the_hand_and_following_it_wins()
    {
        open("game1", 0);
        // The first fill level shows one tutor hand, and following its route removes it.
        Assert.Single(where("tutor(Clone)"));
        host.run("wait 1");
        var end = where("dot(Clone)")[3];   // the hand's route: the cell above the last, then right, down and left to it
        trace(new[] { end + new Vector3(0, 190), end + new Vector3(190, 190), end + new Vector3(190, 0), end });
        Assert.Empty(where("tutor(Clone)"));
        host.run("wait 1");
        Assert.Equal("Easy - 1", find<winscp>().title.text);
    }

    [Fact]
    public void one_line_first_level_is_a_star_drawn_in_one_stroke()
    {
        open("game1", 1);
        var dots = where("dot(Clone)");
        float[] angles = { 90, 162, 18, 234, 306 };
        for (int i = 0; i < 5; i++)
            Assert.Equal(new Vector3(System.MathF.Round(621 + 500 * Mathf.Cos(angles[i] * Mathf.PI / 180)), System.MathF.Round(1054 + 500 * Mathf.Sin(angles[i] * Mathf.PI / 180))), dots[i]);
        // Joining every second point, 90 to 234 to 18 to 162 to 306 and back, draws the star.
        trace(new[] { dots[0], dots[3], dots[2], dots[1], dots[4], dots[0] });
        host.run("wait 1");
        Assert.NotNull(find<winscp>());
    }

    [Fact]
    public void connect_first_level_joins_each_pair_and_wins_when_the_grid_is_full()
    {
        open("game1", 2);
        // Numbers are shown in pairs, 1 to 3.
        Assert.Equal(new[] { "1", "1", "2", "2", "3", "3" }, System.Array.ConvertAll(Engine.objects().FindAll(go => go.name == "num(Clone)").ToArray(), go => go.GetComponent<UnityEngine.UI.Text>().text));
        foreach (var path in paths(0)) trace(path);
        host.run("wait 1");
        Assert.NotNull(find<winscp>());
    }

    [Fact]
    public void the_last_line_and_connect_levels_are_won_with_their_own_solutions()
    {
        open("game1", 1, 4, 239);
        var dots = where("dot(Clone)");
        var edges = level("unityline", 1199).Split('*')[1].Split('=');
        // Points are numbered from 1. The stroke starts at the first edge's from point and then
        // visits each edge's to point, so 1-4=4-3 gives dots 0, 3, 2.
        var stroke = new List<Vector3> { dots[int.Parse(edges[0].Split('-')[0]) - 1] };
        foreach (var edge in edges) stroke.Add(dots[int.Parse(edge.Split('-')[1]) - 1]);
        trace(stroke);
        host.run("wait 1");
        // On the last level the next button is hidden.
        Assert.False(find<winscp>().next.gameObject.activeSelf);

        // Connect difficulty 4, game 399 is 250 + 3 x 400 + 399 = 1849.
        open("game1", 2, 4, 399);
        foreach (var path in paths(1849)) trace(path);
        host.run("wait 1");
        Assert.False(find<winscp>().next.gameObject.activeSelf);
    }

    [Fact]
    public void undo_restart_hint_and_back_in_each_mode()
    {
        open("game1", 0, 0, 1);
        var fill = find<fillGame>();
        trace(where("dot(Clone)").GetRange(0, 3));
        // Undo takes the last of the three traced moves away.
        host.run("tap undo");
        Assert.Equal(2, count(fill, "moves"));
        host.run("tap restart");
        Assert.Equal(0, count(fill, "moves"));
        Assert.Contains("text \"Hints (9)\"", run("tap hint", "wait 1"));
        // The first hint shows the whole path, one path piece per step between cells, and leaves 9
        // hints.
        Assert.Equal(count(fill, "board") - 1, where("path(Clone)").Count);
        host.run("tap hint");
        // A second hint with the path already shown uses none.
        Assert.Equal(9, playdata.getHints());
        Assert.Equal(count(fill, "board") - 1, where("path(Clone)").Count);

        open("game1", 1, 0, 1);
        host.run("tap hint");
        // In one line the hint plays the stroke itself; afterwards the level is won and 8 hints
        // remain.
        host.run("wait 5");
        Assert.Equal(8, playdata.getHints());
        Assert.NotNull(find<winscp>());

        open("game1", 2, 0, 1);
        var link = find<linkGame>();
        trace(paths(1)[0].GetRange(0, 3));
        host.run("tap undo");
        // steps holds each pair's cells keyed by pair number; after undo, pair 1 has 2.
        Assert.Equal(2, ((System.Collections.ICollection)((System.Collections.IDictionary)field(link, "steps"))[1]).Count);
        host.run("tap restart");
        Assert.Equal(0, count(link, "steps"));
        host.run("tap hint");
        // A connect hint solves one pair.
        Assert.Equal(1, count(link, "solved"));
        Assert.Equal(7, playdata.getHints());
        host.run("tap back");
        host.run("wait 1");
        Assert.NotNull(find<diffcell>());
    }

    [Fact]
    public void out_of_hints_a_watched_video_gives_five_and_closing_gives_none()
    {
        open("game1", 0, 0, 1);
        // Hints are set to zero.
        playdata.addHints(-playdata.getHints());
        run("tap hint", "wait 1");
        Assert.Equal("Watch video", find<watchscp>().title.text);
        Assert.Contains("text \"Hints (5)\"", run("tap watchvideo", "wait 1"));
        Assert.Null(find<watchscp>());
        // Back to zero, then closing the offer adds none.
        playdata.addHints(-5);
        run("tap hint", "wait 1", "tap close", "wait 1");
        Assert.Equal(0, playdata.getHints());
        Assert.Null(find<watchscp>());
    }

    [Fact]
    public void a_win_counts_once_unlocks_the_next_level_and_reports_the_score()
    {
        winFill(0, 0);
        var win = find<winscp>();
        Assert.Equal("2", win.score.text);
        Assert.True(win.next.gameObject.activeSelf);
        // Level 1 of Easy counts as one cleared, and the leaderboard gets the mode's cleared
        // total, 1.
        Assert.Equal(1, playdata.getScore(0, 0));
        Assert.Contains("[leaderboard] reported 1 to YOUR_GAMES_SERVICE_ID_FILL", printed.ToString());
        run("tap next", "wait 1");
        Assert.Equal("Easy - 2", find<levelgame>().title.text);

        winFill(0, 0);
        // Winning the same level again adds nothing.
        Assert.Equal(1, playdata.getScore(0, 0));
        open("level", 0, 0);
        var cell = find<diffcell>();
        Assert.Contains("text \"Clear\"", run("scroll -4000", "wait 1"));
        Assert.Contains("text \"2\"", host.show(false));
        // diff -1 opens the difficulty list, where Easy reads 1/500.
        open("level", 0, -1);
        Assert.Contains("text \"1/500\"", host.show(false));

        winFill(4, 49);
        // Difficulty 4, game 49 is the last of fill's 50 in that difficulty: the next button is
        // hidden, and tap next leaves the win screen up.
        Assert.False(find<winscp>().next.gameObject.activeSelf);
        run("tap next", "wait 1");
        Assert.NotNull(find<winscp>());
    }

    [Fact]
    public void every_sixth_win_shows_an_interstitial()
    {
        // adcount starts at 4: the next win shows no interstitial and the one after does.
        typeof(winscp).GetField("adcount", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, 4);
        winFill(0, 1);
        Assert.DoesNotContain("interstitial", printed.ToString());
        winFill(0, 2);
        Assert.Contains("[admob] interstitial shown", printed.ToString());
    }

    [Fact]
    public void gifts_double_hints_at_ten_cleared_and_free_hints_for_a_rating_once()
    {
        PlayerPrefs.SetInt("pzdomdat.getScore00", 9);
        winFill(0, 9);
        // With 9 cleared, the tenth win offers free hints, and the watched video takes 10 hints to
        // 20.
        Assert.Equal("Get hints for FREE!", find<watchscp>().title.text);
        run("tap watchvideo", "wait 1");
        Assert.Equal(20, playdata.getHints());

        PlayerPrefs.SetInt("pzdomdat.getScore00", 30);
        PlayerPrefs.SetInt("pzdomdat.onNewGame", 1);
        open("game1", 0, 0, 30);
        // onNewGame 1 brings the rating offer. Rating adds 50 hints, 20 to 70, and starts the
        // market intent.
        run("tap rate", "wait 1");
        Assert.Equal(70, playdata.getHints());
        Assert.Contains("[android] currentActivity startActivity intent market://details", printed.ToString());
        PlayerPrefs.SetInt("pzdomdat.onNewGame", 21);
        open("game1", 0, 0, 30);
        // At 21 the offer is not shown.
        Assert.Null(find<freescp>());
    }

    [Fact]
    public void fill_starts_only_at_an_end_ignores_strays_and_cuts_back()
    {
        open("game1", 0, 0, 1);
        var fill = find<fillGame>();
        var dots = where("dot(Clone)");
        var lg = find<levelgame>();
        Input.touchCount = 1;
        Input.mousePosition = dots[1];
        // onTouch takes the press at dots[1], which is not an end of the path, so no move starts.
        lg.onTouch();
        jump(dots[1]);
        Assert.Equal(0, count(fill, "moves"));
        foreach (var i in new[] { 0, 1, 2 }) jump(dots[i]);
        Assert.Equal(3, count(fill, "moves"));
        // A dot more than 300 away from the last one is ignored, and so is a point away from every
        // dot.
        jump(dots.GetRange(1, dots.Count - 2).Find(d => Vector3.Distance(d, dots[2]) > 300));
        jump(new Vector3(30, 30));
        Assert.Equal(3, count(fill, "moves"));
        // Going back onto the previous dot cuts the path to 2 moves.
        jump(dots[1]);
        Assert.Equal(2, count(fill, "moves"));
        // A jump onto the last dot leaves a single move.
        jump(dots[dots.Count - 1]);
        Assert.Equal(1, count(fill, "moves"));
        // touchCount is set on the static Input, so it is put back to 0.
        Input.touchCount = 0;
    }

    [Fact]
    public void connect_fills_straight_runs_and_corners_and_a_crossing_cuts_the_other_path()
    {
        open("game1", 2);
        var link = find<linkGame>();
        var p = paths(0);
        var steps = (System.Collections.IDictionary)field(link, "steps");
        host.run("down " + p[2][0].x + " " + p[2][0].y);
        jump(p[2][2]);
        // Jumping two cells along a straight run fills the cell between, so trying holds 3.
        Assert.Equal(3, count(link, "trying"));
        jump(p[2][4]);
        jump(p[2][5]);
        // Going round the corner to the sixth cell leaves pair 3 with 6 cells.
        Assert.Equal(6, ((System.Collections.ICollection)steps[3]).Count);
        host.run("up " + p[2][5].x + " " + p[2][5].y);
        trace(new[] { p[0][0], p[0][0] + new Vector3(0, -259), p[0][0] + new Vector3(0, -518) });
        // Pair 1 is drawn straight down across pair 3's path: it ends with 3 cells, and pair 3 is
        // removed.
        Assert.Equal(3, ((System.Collections.ICollection)steps[1]).Count);
        Assert.False(steps.Contains(3));
    }

    [Fact]
    public void one_line_draws_an_edge_once_and_only_along_edges()
    {
        open("game1", 1);
        var line = find<lineGame>();
        var dots = where("dot(Clone)");
        trace(new[] { dots[0], dots[3], dots[0], dots[1] });
        // 0 to 3 is a star edge. Going back over it, and 0 to 1, which is not an edge, add
        // nothing.
        Assert.Equal(1, count(line, "moves"));
        host.run("down " + dots[3].x + " " + dots[3].y);
        host.run("drag " + dots[2].x + " " + dots[2].y);
        // Pressing again at dot 3 and dragging to dot 2 adds the edge 3-2.
        Assert.Equal(2, count(line, "moves"));
    }

    [Fact]
    public void gamewin_counts_a_level_once()
    {
        playdata.setMode(0);
        playdata.sdiff = 1;
        playdata.sgame = 0;
        // gamewin returns true only the first time; the difficulty's score and the total both stay
        // at 1.
        Assert.True(playdata.gamewin());
        Assert.False(playdata.gamewin());
        Assert.Equal(1, playdata.getScore(0, 1));
        Assert.Equal(1, playdata.getAllScore());
    }
}
