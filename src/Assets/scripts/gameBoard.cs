/*
 * Runs a puzzle board of triangle cells kept in flat arrays indexed row * gamedef.columns +
 * column: board holds placed trigrid pieces and backg holds the background images. Three candidate
 * triShapes are drawn from static shape and color queues. While one is dragged, getNearest snaps
 * it to a fitting anchor, project previews it along with the lines it would fill, and place
 * commits it, after which checkCompletion clears full rows and columns and adds score. loadBoard
 * resets state and builds the backgrounds that project recolors, and saveGame and loadSave
 * round-trip board, candidates and flags through gameSave.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class gameBoard : MonoBehaviour
{
    public GameObject pftrigon;
    public GameObject pfshape;

    public Color board_day;
    public Color []nights;

    /// <summary>
    /// Cycles 0..4 in checkCompletion to pick which of the five clear sounds plays next.
    /// </summary>
    private int soundid = 0;

    public int myscore;

    /// <summary>
    /// Null means an empty cell; project briefly writes a shape's head node here for a what-if
    /// check and then removes it again.
    /// </summary>
    private trigrid[] board = new trigrid[gamedef.rows * gamedef.columns];

    /// <summary>
    /// Created once per cell by loadBoard and reused afterwards; project resets and tints these.
    /// </summary>
    Image[] backg = new Image[gamedef.rows * gamedef.columns];

    /// <summary>
    /// Three fixed slots; an empty slot is null and is saved with the gamedata defaults for its
    /// shape and color.
    /// </summary>
    public triShape[] candidates = new triShape[3];

    /// <summary>
    /// Static, so queued shapes and colors outlive loadBoard and are shared by every gameBoard
    /// instance.
    /// </summary>
    private static List<int> shapeQueue = new List<int>(), colorQueue = new List<int>();

    /// <summary>
    /// Set by cleanse, cleared by loadBoard and kept in the save.
    /// </summary>
    public bool cleansed = false;

    public readonly Vector3 candScale = Vector3.one * 0.55f;

    /// <summary>
    /// Number of colors in use: the color queue cycles through 0..6 and saved colors are wrapped
    /// into that range, so nights must hold at least this many entries.
    /// </summary>
    const int grcolors = 7;


    /// <summary>
    /// Slots 0, 1 and 2 sit at x = -350, 0 and 350 on a shared y of -710.
    /// </summary>
    public Vector3 getPosition4candidate(int idx)
    {
        return new Vector3(-350 + idx * 350, -710);
    }

    // make copy in fixed position, for illustration usage
    public Transform clone(Transform parent)
    {
        // Each cell gets a fresh triangle in the occupant's color, or board_day when empty; the
        // live occupant's image is also reset to full color, wiping any alpha left by a preview.
        var shape = Instantiate(pfshape, parent, false).transform;

        for (int row = 0; row < gamedef.rows; ++row)
        {
            for (int col = 0; col < gamedef.columns; ++col)
            {
                var nidx = row * gamedef.columns + col;
                // background first
                var grid = Instantiate(pftrigon, shape, false);
                grid.transform.localPosition = gamedef.grid2pos(row, col);
                grid.GetComponent<Image>().color = board[nidx] ? certainColor(board[nidx].origColor) : board_day;
                if (board[nidx])  // fore-foreground
                    board[nidx].GetComponent<Image>().color = certainColor(board[nidx].origColor);
            }
        }

        return shape;
    }

    /// <summary>
    /// Resets score and the cleanse flag, destroys placed triangles and candidates, and creates a
    /// background image only for cells that lack one, so repeat calls reuse earlier backgrounds.
    /// </summary>
    public void loadBoard()
    {
        myscore = 0;
        cleansed = false;
        Color brd = board_day;

        // clear board
        for (int row = 0; row < gamedef.rows; row++)
        {
            for (int col = 0; col < gamedef.columns; col++)
            {
                intPoint pt = new intPoint(row, col);
                int nidx = row * gamedef.columns + col;
                if (backg[nidx] == null)
                {
                    // board background color
                    GameObject obj = Instantiate(pftrigon, this.transform, false);
                    obj.transform.localPosition = gamedef.modifiedpos(pt);
                    Image img = obj.GetComponent<Image>();
                    img.color = brd;
                    backg[nidx] = img;
                }

                if (board[nidx] != null)
                {
                    Destroy(board[nidx].gameObject);
                    board[nidx] = null;
                }
            }
        }

        for (int i = 0; i < 3; ++i)
        {
            if (candidates[i] != null)
            {
                Destroy(candidates[i].gameObject);
                candidates[i] = null;
            }
        }
    }

    // -------------------------------------------------------------
    public float gameOver()
    {
        // Each occupied cell waits longer the smaller its row index, is then tinted mid gray, and
        // then waits 0.3 s per row; for row = rows - 1 the first wait is 0.35 s.
        Color sd = new Color(150f / 255, 150f / 255, 150f / 255);
        for (int row = 0; row < gamedef.rows; ++row)
        {
            for (int col = 0; col < gamedef.columns; ++col)
            {
                var nidx = row * gamedef.columns + col;
                if (board[nidx])
                {
                    actionManager.run(board[nidx].gameObject, skSequence.create(new skAction[] {
                    skDelay.wait(0.35f + (gamedef.rows-row-1) * 0.3f),
                    skTint.create(sd),
                    skDelay.wait(0.3f * (row+1))
                }));
                }
            }
        }
        // A fixed time that does not depend on the delays scheduled above.
        return 2.77f;
    }

    /// <summary>
    /// Clears the band of columns 3 and 4 across all rows, then rows 3 and 4 across all columns,
    /// with a staggered pop animation, and then removes all candidates.
    /// </summary>
    public void cleanse()
    {
        cleansed = true;
        for (int row = 0; row < gamedef.rows; ++row)
        {
            for (int col = 3; col < 5; ++col)
            {
                var nidx = row * gamedef.columns + col;
                if (board[nidx])
                {
                    var org_scale = board[nidx].transform.localScale;
                    actionManager.run(board[nidx].gameObject, skSequence.create(new skAction[] {
                    skDelay.wait(UnityEngine.Random.Range(0.1f, 0.2f)),
                    skScale.to(0.15f, org_scale, org_scale*1.2f),
                    skScale.to(0.15f, org_scale*1.2f, Vector3.zero)
                })).removeOnFinish = true;
                    // Cleared at once so fit checks see the cell as empty while the removeOnFinish
                    // animation runs; it also makes the row pass below skip cells where the two
                    // bands cross.
                    board[nidx] = null;
                }
            }
        }

        for (int row = 3; row < 5; ++row)
        {
            for (int col = 0; col < gamedef.columns; ++col)
            {
                var nidx = row * gamedef.columns + col;
                if (board[nidx])
                {
                    var org_scale = board[nidx].transform.localScale;
                    actionManager.run(board[nidx].gameObject, skSequence.create(new skAction[] {
                    skDelay.wait(UnityEngine.Random.Range(0.1f, 0.2f)),
                    skScale.to(0.15f, org_scale, org_scale*1.2f),
                    skScale.to(0.15f, org_scale*1.2f, Vector3.zero)
                })).removeOnFinish = true;

                    board[nidx] = null;
                }
            }
        }
        Audio.playSound("block1");

        for (int i = 0; i < 3; ++i)
        {
            if (candidates[i] != null)
            {
                Destroy(candidates[i].gameObject);
                candidates[i] = null;
            }
        }
    }

    /// <summary>
    /// Returns false and changes nothing when no save file exists; cells are written straight into
    /// board, so they are expected to be empty, as loadBoard leaves them.
    /// </summary>
    public bool loadSave()
    {
        if (gameSave.isSaveExist())
        {
            var data = gameSave.read();
            cleansed = data.cleansed;
            myscore = data.score;

            // load board
            for (int i = 0, cnt = gamedef.rows * gamedef.columns; i < cnt && i < data.board.Length; ++i)
            {
                // 0 marks an empty cell, and cells failing gamedef.isValid are skipped; the loop
                // is bounded by both the board size and the saved array, so a saved array of
                // another length loads only the overlap.
                if (data.board[i] > 0 && gamedef.isValid(i / gamedef.columns, i % gamedef.columns))
                {
                    intPoint pt = new intPoint(i / gamedef.columns, i % gamedef.columns);
                    // Saved values are color + 1, so 1 is subtracted and the result wrapped into
                    // 0..6, e.g. 9 gives (8 % 7 + 7) % 7 = 1.
                    int ccidx = ((data.board[i] - 1) % grcolors + grcolors) % grcolors;
                    var obj = Instantiate(pftrigon, this.transform, false);
                    trigrid grid = obj.AddComponent<trigrid>();
                    grid.origColor = ccidx;
                    obj.GetComponent<Image>().color = certainColor(ccidx);
                    obj.transform.localPosition = gamedef.modifiedpos(pt);
                    board[i] = grid;
                }
            }

            // Interleaved as shape, color for slots 0, 1 and 2, read back in pairs below.
            var shapesAndColors = new int[] { data.fshape, data.fcolor, data.sshape, data.scolor, data.tshape, data.tcolor };
            for (int i = 0; i < 3; ++i)
            {
                var sid = shapesAndColors[i * 2];
                // Negatives wrap as well: -3 gives ((-3 % 7) + 7) % 7 = 4.
                var cid = ((shapesAndColors[i * 2 + 1] % grcolors) + grcolors) % grcolors;
                // An out-of-range shape id leaves the slot empty.
                if (sid >= 0 && sid < triShape.totalShapes)
                {
                    var sh = createCertainShape(sid, cid);
                    candidates[i] = sh;
                    sh.transform.localPosition = getPosition4candidate(i);
                    sh.transform.localScale = candScale;
                }
            }

            // Dims any restored candidate that has no fitting spot on the restored board.
            checkAll();

            return true;
        }

        return false;
    }

    public void saveGame()
    {
        gamedata gdata = new gamedata();
        gdata.score = myscore;
        gdata.board = new int[gamedef.rows * gamedef.columns];
        for (int row = 0; row < gamedef.rows; ++row)
        {
            for (int col = 0; col < gamedef.columns; ++col)
            {
                // Empty stays 0 and colors are stored as origColor + 1, so color 0 stays distinct
                // from empty; loadSave undoes the offset.
                if (board[row * gamedef.columns + col] == null)
                    gdata.board[row * gamedef.columns + col] = 0;
                else
                    gdata.board[row * gamedef.columns + col] = board[row * gamedef.columns + col].origColor + 1;
            }
        }

        gdata.cleansed = cleansed;

        // A null slot keeps the gamedata default of 99 for its shape and color.
        if (candidates[0])
        {
            gdata.fshape = candidates[0].shapeIdx;
            // The color comes from the head node, since createCertainShape gives every triangle of
            // a shape the same color index.
            gdata.fcolor = candidates[0].headnode.origColor;
        }

        if (candidates[1])
        {
            gdata.sshape = candidates[1].shapeIdx;
            gdata.scolor = candidates[1].headnode.origColor;
        }

        if (candidates[2])
        {
            gdata.tshape = candidates[2].shapeIdx;
            gdata.tcolor = candidates[2].headnode.origColor;
        }

        gameSave.save(gdata);
    }

    public static void deleteSave()
    {
        gameSave.erase();
    }

    /// <summary>
    /// Adds the head node's local position to pos and returns the first of four nearby anchors
    /// where the shape fits, or intPoint.nopt when none of them fits.
    /// </summary>
    public intPoint getNearest(triShape shape, Vector3 pos)
    {
        pos += shape.headnode.transform.localPosition;  // in board frame

        var offset = pos - gamedef.grid2pos(new intPoint(-50, -50));   // [-50,-50] as origin
        // Measuring from cell (-50, -50) keeps offset positive near the board, so FloorToInt picks
        // the lower cell before the 50 is taken off again; r2 then rounds to whichever of rows r
        // and r + 1 is nearer, by half a grid height.
        int r = Mathf.FloorToInt(offset.y / GRID_HEIGHT) - 50, r2 = (pos.y - gamedef.grid2pos(r, 0).y) > GRID_HEIGHT / 2 ? r + 1 : r;
        // The second row tried is always the other one of r and r + 1: dr is +1 when r2 stayed at
        // r and -1 when it moved to r + 1; dc works the same way for columns.
        int dr = r == r2 ? 1 : -1;
        int c = Mathf.FloorToInt(offset.x / GRID_WIDTH) - 50, c2 = (pos.x - gamedef.grid2pos(0, c).x) > GRID_WIDTH / 2 ? c + 1 : c;
        int dc = c == c2 ? 1 : -1;
        // Tries (r2, c2), (r2, c2 + dc), (r2 + dr, c2) and (r2 + dr, c2 + dc) in that order, so
        // the nearer row takes priority over the nearer column.
        for (int i = 0; i < 2; ++i)
        {
            for (int j = 0; j < 2; ++j)
            {
                var tr = r2 + dr * i;
                var tc = c2 + dc * j;
                if (canFitin(shape, tr, tc))
                    return new intPoint(tr, tc);
            }
        }

        return intPoint.nopt;   // null point
    }

    /// <summary>
    /// Redraws the preview from scratch: every background and placed triangle is reset first, so a
    /// call with a null shape or intPoint.nopt only clears an earlier preview.
    /// </summary>
    public void project(triShape shape, intPoint pt)
    {
        Color brd = board_day;
        foreach(var img in backg)
        {
            if (img)
                img.color = brd;
        }

        // shape's alpha change
        foreach (var tri in board)
        {
            if (tri)
                tri.setColor(certainColor(tri.origColor));
        }


        if (shape && !pt.isEqual(intPoint.nopt))
        {
            Color col = certainColor(shape.headnode.origColor);
            Color col_half = col;
            col_half.a = 0.5f;
            // Target cells get the shape's color at half alpha, and the head node is written into
            // board so that getCleanables counts them as filled.
            foreach (var pr in shape.grids)
            {
                intPoint p = pr.Value;
                int row = p.row + pt.row, column = p.column + pt.column;
                if (gamedef.isValid(row, column) && backg[row*gamedef.columns+column])
                {
                    backg[row*gamedef.columns+column].color = col_half;
                    board[row*gamedef.columns+column] = shape.headnode;
                }
            }

            // Computed while the shape sits on the board, so it lists the lines this placement
            // would complete.
            List<int>[] fins = getCleanables();

            // Undoes the temporary entries; pt is expected to be a spot where the shape fits, as
            // getNearest returns, because every valid target cell is nulled here.
            foreach (var pr in shape.grids)
            {
                intPoint p = pr.Value;
                int row = p.row + pt.row, column = p.column + pt.column;
                if (gamedef.isValid(row, column))
                {
                    board[row*gamedef.columns+column] = null;
                }
            }
            // Triangles already in each line that would clear are shown in the shape's full color;
            // the shape's own cells are empty again and are skipped.
            foreach (int r in fins[0])
            {
                for (int i = 0; i < gamedef.columns; ++i)
                {
                    if (board[r*gamedef.columns+i] != null)
                        board[r*gamedef.columns+i].setColor(col);
                }
            }
            foreach (int c in fins[1])
            {
                for (int i = 0; i < gamedef.rows; ++i)
                {
                    if (gamedef.isValid(i,c) && board[i*gamedef.columns+c]!=null)
                        board[i*gamedef.columns+c].setColor(col);
                }
            }
            
           
        }
    }
    
    // return numbers of triangles occupied and rows/line removed
    public intPoint place(triShape shape, intPoint pt)
    {
        // Does not check the fit, so callers are expected to pass an anchor where canFitin holds.
        List<intPoint> arr = new List<intPoint>();
        foreach (var pr in shape.grids)
        {
            intPoint p = pr.Value;
            int row = p.row + pt.row, col = p.column + pt.column;
            intPoint np = new intPoint(row, col);

            // Each triangle is moved under the board before its shape object is destroyed, so the
            // triangles survive.
            pr.Key.transform.SetParent(this.transform);
            pr.Key.transform.localPosition = gamedef.modifiedpos(np);
            board[row*gamedef.columns+col] = pr.Key;
            
            arr.Add(np);
        }
        Destroy(shape.gameObject);

        int cleared = checkCompletion(arr);

        // One point per triangle plus 10 per cleared line: a 6-triangle shape that completes a row
        // and a column scores 6 + 20 = 26.
        myscore += arr.Count + cleared *10;
        utEvent.dispatchEvent(macros.gevent_score);

        // Packs the counts into an intPoint: row = triangles placed, column = lines cleared.
        return new intPoint(arr.Count, cleared);
    }

    /// <summary>
    /// Longest ripple delay from the last checkCompletion, or 0 when nothing cleared; it leaves out
    /// the 0.15 s shrink.
    /// </summary>
    public float cleanTime = 0;

    private int checkCompletion(List<intPoint> placed)
    {
        cleanTime = 0;
        // Full lines are found before anything is removed, so a crossing row and column both
        // count.
        List<int>[] fin = getCleanables();
        int tot = fin[0].Count + fin[1].Count;

        List<int> fullrows = fin[0], fullcols = fin[1];
        if (tot == 0)
        {
            Audio.playSound("drop");
            return 0;
        }

        // Plays block1 to block5 in turn and then wraps: soundid 0 plays block1 and becomes 1.
        Audio.playSound("block"+(soundid + 1));
        soundid = (soundid + 1) % 5;
        int matchrow = 0, matchcol = 0;
        float dt = 0;
        float abs_t = 0;

        foreach (int r in fullrows)
        {
            // Column of the first placed triangle in this row, or 0 if none lies in it; removal
            // ripples outward from there.
            matchrow = 0;
            foreach (var pt in placed) // find the mid of { placed } with the same row
            {
                if (r == pt.row) {
                    matchrow = pt.column;
                    break;
                }
            }
            // remove all block at matched row in get
            for (int i = 0; i < gamedef.columns; ++i)
            {
                var nidx = r * gamedef.columns + i;
                if (board[nidx])
                {
                    // 0.02 s per column of distance: with matchrow 4, the cell in column 1 waits
                    // 0.06 s.
                    dt = 0.02f * Mathf.Abs(i - matchrow);
                    abs_t = Mathf.Max(abs_t, dt);
                    actionManager.run(board[nidx].gameObject, skSequence.create(new skAction[]{
                    skDelay.wait(dt),
                    skScale.to(0.15f, board[nidx].transform.localScale.x, 0)
                })).removeOnFinish = true;
                    // Nulled right away, so the column pass below skips any cell already taken by
                    // a full row, and each triangle is animated only once.
                    board[nidx] = null;
                }
            }
        }
        foreach(int c in fullcols)
        {
            matchcol = 0;
            foreach (var pt in placed) // find the mid of { placed } with the same column
            {
                if (c == pt.column)
                {
                    matchcol = pt.row;
                    break;
                }
            }
            // remove all block at matched column in get
            for (int i = 0; i < gamedef.rows; ++i)
            {
                var nidx = i * gamedef.columns + c;
                // Unlike the row pass, this one checks isValid before touching a cell.
                if (gamedef.isValid(i, c) && board[nidx])
                {
                    dt = 0.02f * Mathf.Abs(i - matchcol);
                    abs_t = Mathf.Max(abs_t, dt);
                    actionManager.run(board[nidx].gameObject, skSequence.create(new skAction[]{
                    skDelay.wait(dt),
                    skScale.to(0.15f,board[nidx].transform.localScale.x,0)
                }))
                    .removeOnFinish = true;
                    board[nidx] = null;
                }
            }
        }
        cleanTime = abs_t;
        // A crossing row and column count as two lines.
        return fullrows.Count+fullcols.Count;
    }

    /// <summary>
    /// Returns three lists: full row indices, full column indices and a third list that always
    /// stays empty. A line is full only when every index in it holds a triangle.
    /// </summary>
    List<int>[] getCleanables()
    {
        List<int>[] res = { new List<int>(), new List<int>(), new List<int>() };
        // check row / column
        for (int i = 0; i < gamedef.rows; i++)
        {
            bool full = true;
            for (int j = 0; j < gamedef.columns; j++)
            {
                if (board[i*gamedef.columns+j] == null)
                {
                    full = false;
                    break;
                }
            }
            if (full)   // all col at some row get full, be going to remove
            {
                res[0].Add(i);
            }
        }
        for (int j = 0; j < gamedef.columns; j++)
        {
            bool full = true;
            for (int i = 0; i < gamedef.rows; i++)
            {
                if (board[i*gamedef.columns+j] == null)
                {
                    full = false;
                    break;
                }
            }
            if (full)
            {
                res[1].Add(j);
            }
        }

        return res;
    }

    /// <summary>
    /// Shows a candidate at alpha 0.4 when it fits nowhere on the board, and in full color
    /// otherwise.
    /// </summary>
    public void checkOne(triShape shape)
    {
        Color col = certainColor(shape.headnode.origColor);
        if (!canUse(shape))
        {
            col.a = 0.4f;
        }
        foreach (var grd in shape.grids)
            grd.Key.setColor(col);
    }

    // check the candidates can fit in any empty spot
    public void checkAll()
    {
        for (int i = 0; i < 3; ++i)
        {
            if (candidates[i])
                checkOne(candidates[i]);
        }
    }

    /// <summary>
    /// A null shape never fits.
    /// </summary>
    public bool canFitin(triShape shape, int row, int column)
    {
        return shape && canPlace(new List<intPoint>(shape.grids.Values), new intPoint(row, column));
    }

    public bool canUse(triShape shape)
    {
        return shape != null && canUse(new List<intPoint>(shape.grids.Values));
    }

    /// <summary>
    /// Tries each in-board cell as the anchor, stops at the first fit, and returns false when none
    /// fits.
    /// </summary>
    public bool canUse(List<intPoint> arr)
    {
        for (int i = 0; i < gamedef.rows; ++i)
        {
            for (int j = 0; j < gamedef.columns; ++j)
            {
                if (canPlace(arr, new intPoint(i, j)))
                    return true;
                
            }
        }

        return false;
    }

    /// <summary>
    /// Each offset shifted by at must be a valid, empty cell; an empty list fits anywhere.
    /// </summary>
    public bool canPlace(List<intPoint> arr, intPoint at)
    {
        foreach (var pt in arr)
        {
            int nr = pt.row + at.row, nc = pt.column + at.column;
            if (!gamedef.isValid(nr, nc) || board[nr * gamedef.columns + nc] != null)
                return false;
        }
        return true;
    }

    const float GRID_WIDTH = gamedef.gridWidth, GRID_HEIGHT = gamedef.gridHeight;
    /// <summary>
    /// Turns the shape table's (row, column) pairs into a list of offsets, in table order.
    /// </summary>
    public List<intPoint> getShaoe(int q)
    {
        int[,] sps = triShape.validShapes[q];
        List<intPoint> lpt = new List<intPoint>();
        for (int i = 0; i < sps.GetLength(0); ++i)
        {
            var p = new intPoint(sps[i, 0], sps[i, 1]);
            lpt.Add(p);
        }
        return lpt;
    }

    /// <summary>
    /// Fills slot idx with a new shape and returns it, without positioning or scaling it.
    /// </summary>
    public triShape createRandomShape(int idx, bool usable)
    {
        // Refills three shapes at a time and judges fit against the board at refill time, so the
        // second and third shapes of a batch were checked against an older board.
        if (shapeQueue.Count <= 0)
        {
            List<int> diverse = new List<int>();
            if (usable) // can fit in current board
            {
                // Each fitting shape is added getWeight times, so heavier shapes are more likely
                // to be drawn.
                for (int i = 0; i < triShape.totalShapes; i++)
                {
                    if (canUse(getShaoe(i)))
                        for (int j = 0; j < triShape.getWeight(i); j++)
                            diverse.Add(i);
                }
            }
            if (diverse.Count <= 0) // nothing fits: any shape, the game end follows
            {
                for (int i = 0; i < triShape.totalShapes; i++)
                    for (int j = 0; j < triShape.getWeight(i); j++)
                        diverse.Add(i);
            }

            // With three or more entries, shuffling and taking the first three draws entries
            // without replacement; the same shape can still repeat through its weight copies.
            if (diverse.Count >= 3)
            {
                utList.Shuffle(diverse);
                for (int j = 0; j < 3; ++j)
                    shapeQueue.Add(diverse[j]);
            }
            else
                for (int k = 0; k < 3; k++)
                {
                    int r = diverse[Random.Range(0, diverse.Count)];   // approximate algorithm
                    shapeQueue.Add(r);
                }
        }

        // A shuffled run of all seven colors, one per shape, so the shapes drawn from one refill
        // never share a color.
        if (colorQueue.Count <= 0)
        {
            for (int j = 0; j < grcolors; ++j)
                colorQueue.Add(j);
            utList.Shuffle(colorQueue);
        }

        int idx_color = colorQueue[0];
        // Remove drops the first equal value, which is the one at index 0.
        colorQueue.Remove(idx_color);
        
        int idx_shape = shapeQueue[0];
        shapeQueue.Remove(idx_shape);

        var shp = createCertainShape(idx_shape, idx_color);
        candidates[idx] = shp;
        return shp;        
    }

    /// <summary>
    /// The shape object is parented to the board and its first triangle becomes headnode; coloridx
    /// must index nights.
    /// </summary>
    public triShape createCertainShape(int shape, int coloridx)   // create in straight board
    {
        var col = nights[coloridx];
        int[,] sps = triShape.validShapes[shape];
        var shapeobj = Instantiate(pfshape, this.transform, false);
        triShape sp = shapeobj.AddComponent<triShape>();
        sp.shapeIdx = shape;

        int rmax = -99999, cmax = -99999, rmin = 99999, cmin = 99999;
        for (int i = 0; i < sps.GetLength(0); ++i)
        {
            var next = Instantiate(pftrigon, shapeobj.transform, false);
            var tri = next.AddComponent<trigrid>();
            next.GetComponent<Image>().color = col;
            tri.origColor = coloridx;
            var p = new intPoint(sps[i, 0], sps[i, 1]);
            sp.grids[tri] = p;
            if (i == 0)
                sp.headnode = tri;
            // Offsets map to a plain lattice of GRID_WIDTH by GRID_HEIGHT per cell.
            next.transform.localPosition = new Vector3(GRID_WIDTH * p.column, GRID_HEIGHT * p.row);

            cmax = Mathf.Max(cmax, p.column);
            rmax = Mathf.Max(rmax, p.row);
            cmin = Mathf.Min(cmin, p.column);
            rmin = Mathf.Min(rmin, p.row);
        }

        // Midpoint of the offsets' bounding box; subtracting it centers the shape on its object,
        // e.g. columns 0..2 and rows 0..1 give (GRID_WIDTH, GRID_HEIGHT / 2).
        var center = new Vector3(GRID_WIDTH / 2 * (cmax + cmin), GRID_HEIGHT / 2 * (rmax + rmin));
        foreach (var tri in sp.grids)
        {
            tri.Key.transform.localPosition -= center;
        }
        return sp;
    }

    /// <summary>
    /// Indexes nights directly, with no wrapping.
    /// </summary>
    private Color certainColor(int idx)
    {
        return nights[idx];
    }
}
