/*
 * Plays the block-placing mode (mode 3, scene game2) through the test host. Most tests write a
 * saved game and open the scene so it resumes from that save. They then move a finger with
 * down/drag/up commands or call gameBoard directly, and check the score, the blocks on the board
 * and the three waiting candidates. The 8x8 board is read as cell / 8 for the row and cell % 8 for
 * the column. Parallel runs are switched off for the whole assembly because each test redirects
 * the process-wide Console.Out and resets the static Engine.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class blockTests : play
{
    /// <summary>
    /// Looked up again on every use, so after open or a reboot it names the board of the scene now
    /// loaded.
    /// </summary>
    static gameBoard board => find<gameBoard>();

    // a finger lifts candidate i and lets it go where its first cell lies over (row, col)
    static void drop(int i, int row, int col, bool lift = true)
    {
        // The start adds the screen origin (621, 1104) to the candidate's board-local slot. The
        // end puts that origin 500 lower, adds the target cell's position and takes away the head
        // cell's offset, so the shape's first cell lands on (row, col) rather than its pivot.
        Vector3 start = board.getPosition4candidate(i) + new Vector3(621, 1104);
        Vector3 end = new Vector3(621, 1104 - 500) + gamedef.grid2pos(row, col) - board.candidates[i].headnode.transform.localPosition;
        host.run("down " + start.x + " " + start.y);
        host.run("drag " + end.x + " " + end.y);
        // With lift false the finger stays down, so the caller can check the placement preview and
        // then send its own up.
        if (lift) host.run("up " + end.x + " " + end.y);
        // Gives placing, clearing or the slide back to the slot time to finish before anything is
        // checked.
        host.run("wait 0.5");
    }

    // a saved game: the cells given are taken, the three shapes waiting
    static void saved(IEnumerable<int> taken, int first, int second, int third, int score = 0, bool cleansed = false)
    {
        var data = new gamedata { score = score, board = new int[64], cleansed = cleansed, fshape = first, sshape = second, tshape = third, fcolor = 0, scolor = 1, tcolor = 2 };
        // Taken cells are set to 3; all others stay 0.
        foreach (int cell in taken) data.board[cell] = 3;
        // Saved before open, so the scene resumes this game instead of starting an empty one.
        gameSave.save(data);
    }

    // every cell taken but two in each row and column, a single cell and two 3x3 squares waiting
    static void nearlyFull(bool cleansed)
    {
        var taken = new List<int>();
        // Only the two diagonals stay free, where row equals column or row equals 7 minus column.
        // Row 0 keeps columns 0 and 7 and row 3 keeps 3 and 4, so 48 cells are taken. Dropping the
        // single cell at (0, 0) completes no row, and the tests then expect no move left, with the
        // score at 1234 + 1.
        for (int cell = 0; cell < 64; cell++) if (cell / 8 != cell % 8 && cell / 8 != 7 - cell % 8) taken.Add(cell);
        saved(taken, 0, 18, 18, 1234, cleansed);
    }

    /// <summary>
    /// Counts only trigrid objects parented directly to the board transform.
    /// </summary>
    static int blocksOnBoard() => Engine.objects().FindAll(go => go.GetComponent<trigrid>() && go.transform.parent == board.transform).Count;

    [Fact]
    public void new_game_from_the_mode_list_has_an_empty_board_three_shapes_and_scores()
    {
        PlayerPrefs.SetInt("pzdomdat.getBestScore3", 12345);
        // From the start screen, prev wraps from the first mode to the block mode.
        string screen = run("tap prev", "wait 1", "tap play", "wait 1");
        Assert.Contains("text \"0\" (621, 1984)", screen);
        Assert.Contains("text \"12,345\" (621, 1864)", screen);
        Assert.Equal(0, blocksOnBoard());
        Assert.All(board.candidates, c => Assert.True(c));
    }

    [Fact]
    public void a_dragged_shape_previews_and_is_placed_on_a_free_place_or_returns()
    {
        var taken = new List<int>();
        // Rows 2 to 7 are taken except column 7, which is 6 x 7 = 42 cells; rows 0 and 1 and the
        // last column stay free.
        for (int cell = 16; cell < 64; cell++) if (cell % 8 != 7) taken.Add(cell);
        saved(taken, 16, 16, 18);
        open("game2");
        // Shape 18 has no free place on this board, and its head cell is drawn at alpha 0.4.
        Assert.Equal(0.4f, board.candidates[2].headnode.GetComponent<UnityEngine.UI.Image>().color.a);
        drop(0, 20, 20);
        Assert.Equal(board.getPosition4candidate(0), board.candidates[0].transform.localPosition);
        drop(0, 0, 2, false);
        // While the finger is still down, the preview on the board is at half alpha.
        Assert.Equal(0.5f, board.transform.GetChild(2).GetComponent<UnityEngine.UI.Image>().color.a);
        host.run("up " + Input.mousePosition.x + " " + Input.mousePosition.y);
        host.run("wait 0.5");
        // The 42 taken cells plus the shape's 5. At one point per placed cell, the score is 5.
        Assert.Equal(42 + 5, blocksOnBoard());
        Assert.Equal(5, board.myscore);
    }

    [Fact]
    public void a_full_row_and_column_clear_together_and_three_new_shapes_follow_the_third()
    {
        var taken = new List<int>();
        // Row 0 columns 1 to 7 and column 0 rows 1 to 7 are taken, leaving only cell 0 free.
        for (int i = 1; i < 8; i++) { taken.Add(i); taken.Add(i * 8); }
        saved(taken, 0, 0, 0, 999);
        open("game2");
        drop(0, 0, 0);
        // One point for the cell and 10 for each of the two full lines.
        Assert.Equal(999 + 1 + 20, board.myscore);
        Assert.Contains("text \"1,020\"", host.show(false));
        // The row and the column share cell 0, so 8 + 8 - 1 = 15 blocks go and none remain.
        Assert.Equal(0, blocksOnBoard());
        drop(1, 4, 4);
        drop(2, 5, 5);
        Assert.All(board.candidates, c => Assert.True(c));
        // Using the third candidate deals a new set of three; only the two cells placed after the
        // clear are on the board.
        Assert.Equal(2, blocksOnBoard());
    }

    [Fact]
    public void leaving_and_starting_again_resumes_board_shapes_and_score()
    {
        open("game2");
        var shapes = System.Array.ConvertAll(board.candidates, c => c.shapeIdx);
        drop(0, 3, 3);
        int score = board.myscore, blocks = blocksOnBoard();
        // Prefs are flushed, then the engine is reset and the host booted again, as on a new
        // start.
        PlayerPrefs.Save();
        Engine.reset();
        host.boot();
        run("tap play", "wait 1");
        Assert.Equal(score, board.myscore);
        Assert.Equal(blocks, blocksOnBoard());
        // The used first candidate stays used after resuming, while the second keeps its shape.
        Assert.Null(board.candidates[0]);
        Assert.Equal(shapes[1], board.candidates[1].shapeIdx);
    }

    [Fact]
    public void no_moves_offers_a_video_that_clears_the_middle_and_closing_it_ends_the_game()
    {
        nearlyFull(false);
        open("game2");
        drop(0, 0, 0);
        // With no move left, the save is removed at once.
        Assert.False(gameSave.isSaveExist());
        run("wait 3");
        Assert.Equal("Continue to play the game", find<watchscp>().title.text);
        run("tap watchvideo", "wait 1");
        Assert.Null(find<watchscp>());
        // For every row, no visible block (x scale above 0) is left in column 3.
        for (int i = 0; i < 8; i++) Assert.DoesNotContain(Engine.objects(), go => go.GetComponent<trigrid>() && go.transform.localPosition.Equals(gamedef.grid2pos(i, 3)) && go.transform.localScale.x > 0);
        Assert.All(board.candidates, c => Assert.True(board.canUse(c)));

        nearlyFull(false);
        open("game2");
        drop(0, 0, 0);
        // Closing the offer ends the game, and the win screen shows the final 1234 + 1.
        run("wait 3", "tap close", "wait 4");
        Assert.Equal("1,235", find<winscp>().score.text);
    }

    [Fact]
    public void game_over_greys_the_board_keeps_the_best_score_and_starts_anew()
    {
        // With cleansed set, nothing is tapped and the game goes on to its end by itself.
        nearlyFull(true);
        open("game2");
        drop(0, 0, 0);
        run("wait 3.2");
        var greyed = Engine.objects().Find(go => go.GetComponent<trigrid>() && go.transform.localPosition.Equals(gamedef.grid2pos(7, 1)));
        // Taken cell (7, 1), where 7 is neither 1 nor 7 - 1, is greyed to 150/255.
        Assert.Equal(new Color(150f / 255, 150f / 255, 150f / 255), greyed.GetComponent<UnityEngine.UI.Image>().color);
        run("wait 3");
        var win = find<winscp>();
        Assert.Equal("1,235", win.score.text);
        Assert.Contains(Engine.objects(), go => go.name == "shape(Clone)" && go.transform.parent == win.transform);
        // The final score becomes the best for mode 3 and is reported to the leaderboard.
        Assert.Equal(1235, playdata.getBestScore(3));
        Assert.Contains("[leaderboard] reported 1235 to YOUR_GAMES_SERVICE_ID_BLOCK", printed.ToString());
        run("tap new", "wait 1");
        Assert.Equal(0, blocksOnBoard());
        drop(0, 3, 3);
        // Restart from pause, after one shape was placed, empties the board and zeroes the score.
        run("tap pause", "wait 1", "tap restart", "wait 1");
        Assert.Equal(0, blocksOnBoard());
        Assert.Equal(0, board.myscore);
        Assert.Contains("--- start ---", run("tap pause", "wait 1", "tap home", "wait 1"));
    }

    [Fact]
    public void placing_a_shape_that_fills_a_row_clears_it_and_scores_the_cells_plus_ten()
    {
        open("game2");
        board.loadBoard();
        Assert.Equal(5, board.place(board.createCertainShape(16, 0), new intPoint(0, 2)).row);
        var placed = board.place(board.createCertainShape(3, 1), new intPoint(0, 6));
        Assert.Equal(new intPoint(3, 1), placed);
        // 5 cells, then 3 cells, then 10 for the row the second shape completes.
        Assert.Equal(5 + 3 + 10, board.myscore);
    }

    [Fact]
    public void shapes_fit_inside_the_board_on_free_cells_only()
    {
        saved(new[] { 9 }, 0, 0, 0);
        open("game2");
        var bar = board.getShaoe(16);
        Assert.True(board.canPlace(bar, new intPoint(0, 2)));
        Assert.False(board.canPlace(bar, new intPoint(0, 1)));
        Assert.False(board.canPlace(bar, new intPoint(0, 6)));
        Assert.False(board.canPlace(bar, new intPoint(1, 3)));
        // A single cell fits at (7, 7), but 8 is past the 8x8 board.
        Assert.True(board.canPlace(board.getShaoe(0), new intPoint(7, 7)));
        Assert.False(board.canPlace(board.getShaoe(0), new intPoint(8, 0)));
        // A point a little off a cell's centre snaps back to that cell; a point near (1, 1) gives
        // (1, 2) instead.
        Assert.Equal(new intPoint(4, 5), board.getNearest(board.candidates[0], gamedef.grid2pos(4, 5) + new Vector3(40, -40)));
        Assert.Equal(new intPoint(1, 2), board.getNearest(board.candidates[0], gamedef.grid2pos(1, 1) + new Vector3(40, 0)));
        Assert.Equal(intPoint.nopt, board.getNearest(board.candidates[0], gamedef.grid2pos(20, 20)));
    }

    [Fact]
    public void a_new_set_with_no_shape_that_fits_has_one_replaced_by_one_that_does()
    {
        saved(System.Linq.Enumerable.Range(0, 64), 0, 0, 0);
        open("game2");
        Assert.True(board.createRandomShape(0, true));

        nearlyFull(false);
        open("game2");
        // Private static shapeQueue is set so the next set is three shape 18s, none of which has a
        // place on the nearly full board.
        typeof(gameBoard).GetField("shapeQueue", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, new List<int> { 18, 18, 18 });
        typeof(blocks).GetMethod("doRefresh", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(board.GetComponent<blocks>(), new object[] { false });
        // Exactly one candidate of the dealt set has been swapped for one that fits.
        Assert.Single(board.candidates, c => board.canUse(c));
    }
}
