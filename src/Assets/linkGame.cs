/*
 * Runs a numbered link puzzle: each number has two endpoints on a grid and the player drags a path
 * between them. loadGame parses a level string into the solution paths and the board bounds, and
 * drawBoard places the dots, numbers and scale. Touch input flows from onTouch, which picks the
 * path being drawn, through onDrag and tryMove, which grow or trim that path, to endMove, which
 * commits it to steps and checks for a win. The shared state is trying and trynum for the path in
 * progress, steps and stepnums for committed paths, and solved for paths shown by hints. redraw
 * rebuilds the visible segments from this state through a pooled set of objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class linkGame : gameNode
{
    /// <summary>
    /// Ten colours, picked by getBaseColor with key modulo 10, so pair 11 reuses the colour of pair
    /// 1.
    /// </summary>
    static Color[] baseColors = new Color[] {
        new Color(0.99215686f,0.45882353f,0.7254902f),
        new Color(0.99215686f,0.7019608f,0.20784314f),
        new Color(0.12941177f,0.7882353f,0.7882353f),
        new Color(0.6509804f,0.46666667f,0.7294118f),
        new Color(0.92941177f,0.6156863f,0.654902f),
        new Color(0.46666667f,0.5019608f,0.74509805f),
        new Color(0.72156864f,0.7490196f,0.48235294f),
        new Color(0.39215687f,0.39215687f,0.39215687f),
        new Color(0.52156866f,0.73333335f,0.79607844f),
        new Color(0.99607843f,0.5176471f,0.19215687f),
    };
    /// <summary>
    /// Bounds are the largest and smallest row and column seen in the level, and rows and columns
    /// are the box size derived from them in loadGame.
    /// </summary>
    int maxrow;
    int maxcol;
    int rows;
    int columns;
    /// <summary>
    /// Centre of the bounding box in grid units; grid2pos subtracts it so the board is centred on
    /// the parent.
    /// </summary>
    float midrow;
    float midcol;
    /// <summary>
    /// Key of the pair whose path is in trying; only meaningful while trying is not empty.
    /// </summary>
    int trynum;
    Transform baseNode;
    Transform pathNode;
    Transform hintNode;
    Transform numberNode;
    public GameObject pfdot;
    public GameObject pfpath;
    public GameObject pfnum;
    int minrow = 99;
    int mincol = 99;
    /// <summary>
    /// Level paths keyed from 1 in the order they appear in the level string; the first and last
    /// point of each list are the pair's two endpoints.
    /// </summary>
    Dictionary<int,List<bpoint>> solution = new Dictionary<int, List<bpoint>>();
    /// <summary>
    /// Keys whose full solution was revealed by showtip; those cells are locked against touch and
    /// moves.
    /// </summary>
    List<int> solved = new List<int>();
    /// <summary>
    /// Keys of committed paths, with the most recently committed one last so stepback undoes it
    /// first.
    /// </summary>
    List<int> stepnums = new List<int>();
    Dictionary<int,List<bpoint>> steps = new Dictionary<int, List<bpoint>>();
    /// <summary>
    /// Path currently being dragged, starting at the touched cell; it may be the same list object
    /// that was taken out of steps in onTouch.
    /// </summary>
    List<bpoint> trying = new List<bpoint>();
    /// <summary>
    /// cells holds the path segments shown by the last redraw, and reuse holds hidden segments
    /// waiting to be shown again by getCell.
    /// </summary>
    Stack<GameObject> cells = new Stack<GameObject>();
    Stack<GameObject> reuse = new Stack<GameObject>();
    /// <summary>
    /// Distance in local units between neighbouring cell centres, used both to place cells and to
    /// map touches back to cells.
    /// </summary>
    float udist = 120f;
    /// <summary>
    /// Static, so the level file is split once and shared by every later game.
    /// </summary>
    static string[] levels = new string[0];
    Color getBaseColor(int num){
        return baseColors[num%10];
    }
    /// <summary>
    /// Tries to extend trying to the cell under the finger and returns true when trying changed and
    /// must be redrawn. In order it rejects off-board and hinted cells, trims back when the cell is
    /// already on the path, rejects endpoints of other numbers, appends adjacent cells, and
    /// otherwise tries to bridge a gap with an L-shaped run through free cells. Reaching either
    /// endpoint of the own pair commits the path through endMove.
    /// </summary>
    bool tryMove(bpoint next){
        if(trying.Count<=0){
            return false;
        }
        if (!isValid(next)){
            return false;
        }
        foreach(int key in solved){
            if (solution[key].Contains(next)){
                return false;
            }
        }
        // Moving back onto the path cuts it after that cell; touching the last cell changes
        // nothing and reports false so no redraw happens.
        if (trying.Contains(next)){
            int idx = trying.IndexOf(next);
            if (idx+1==trying.Count){
                return false;
            }
            trying.RemoveRange(idx+1,trying.Count-idx-1);
            return true;
        }
        foreach (KeyValuePair<int,List<bpoint>> pair in solution) {
            if (pair.Key!=trynum)
            {
                bpoint endpt = pair.Value[0];
                if (endpt.isEqual(next))
                {
                    return false;
                }
                endpt = pair.Value[pair.Value.Count-1];
                if (endpt.isEqual(next))
                {
                    return false;
                }
            }
        }

        // A single-step move may cross another committed path; endMove later drops any path that
        // it crosses, and redraw hides them meanwhile.
        if (next.isAdjacent(trying[trying.Count-1])){
            trying.Add(next);
            bpoint endpt = solution[trynum][0];
            if (endpt.isEqual(next))
            {
                endMove();
            }
            else
            {
                endpt = solution[trynum][solution[trynum].Count-1];
                if (endpt.isEqual(next))
                {
                    endMove();
                }
            }
            return true;
        }
        // A jump over several cells, unlike a single step, is refused when it lands on a committed
        // path.
        foreach (KeyValuePair<int,List<bpoint>> pair in steps) {
            if (pair.Value.Contains(next)){
                return false;
            }
        }
        // Free cells are the bounding box minus hinted paths, the current path, committed paths
        // and the endpoints of other numbers; the own endpoints stay free so a jump can finish on
        // them.
        List<bpoint> available = new List<bpoint>();
        for (int rr = minrow; rr <= maxrow; rr ++){
            for (int cc = mincol; cc <=maxcol; cc ++){
                available.Add(new bpoint(rr,cc));
            }
        }
        foreach(int key in solved){
            foreach (bpoint pt in solution[key])
            {
                available.Remove(pt);
            }
        }
        foreach (bpoint pt in trying){
            available.Remove(pt);
        }
        foreach (KeyValuePair<int,List<bpoint>> pair in steps) {
            foreach(bpoint pt in pair.Value){
                available.Remove(pt);
            }
        }
        foreach (KeyValuePair<int,List<bpoint>> pair in solution) {
            if (pair.Key!=trynum)
            {
                available.Remove(pair.Value[0]);
                available.Remove(pair.Value[pair.Value.Count-1]);
            }
        }
        // First bridge attempt moves along rows in the last cell's column, then along columns in
        // the target row. For example from (2,1) to (4,3) it tries (3,1), (4,1), (4,2), (4,3); a
        // zero delta gives a zero step and the loop for that axis does not run.
        bpoint last = trying[trying.Count-1];
        int deltaRow = next.row-last.row;
        int deltaCol = next.column-last.column;
        int stepRow = deltaRow==0?0:(deltaRow>0?1:-1);
        int stepCol = deltaCol==0?0:(deltaCol>0?1:-1);
        List<bpoint> path = new List<bpoint>();
        bool nopath = false;
        for (int rr = last.row;rr!=next.row;rr+=stepRow){
            bpoint pa = new bpoint(rr+stepRow,last.column);
            if (available.Contains(pa))
            {
                path.Add(pa);
            }
            else
            {
                nopath = true;
                break;
            }
        }
        if (!nopath)
        {
            for (int cc = last.column;cc!=next.column;cc+=stepCol){
                bpoint pa = new bpoint(next.row, cc+stepCol);
                if (available.Contains(pa))
                {
                    path.Add(pa);
                }
                else
                {
                    nopath = true;
                    break;
                }
            }
        }
        if (!nopath)
        {
            // If the bridge runs through an own endpoint, everything after that endpoint is
            // dropped and the path is committed, so the path never runs past its goal.
            int firstidx = path.IndexOf(solution[trynum][0]);
            int lastidx = path.IndexOf(solution[trynum][solution[trynum].Count-1]);
            if (firstidx!=-1 || lastidx!=-1)
            {
                if (firstidx!=-1)
                {
                    path.RemoveRange(firstidx+1,path.Count-1-firstidx);
                }
                else if(lastidx!=-1)
                {
                    path.RemoveRange(lastidx+1,path.Count-1-lastidx);
                }
                trying.AddRange(path);
                endMove();
            }
            else
            {
                trying.AddRange(path);
            }
            return true;
        }
        // Second attempt, used only when the first is blocked: columns first along the last row,
        // then rows along the target column.
        path = new List<bpoint>();
        nopath = false;
        for (int cc = last.column;cc!=next.column;cc+=stepCol){
            bpoint pa = new bpoint(last.row, cc+stepCol);
            if (available.Contains(pa))
            {
                path.Add(pa);
            }
            else
            {
                nopath = true;
                break;
            }
        }
        if (!nopath)
        {
            for (int rr = last.row;rr!=next.row;rr+=stepRow){
                bpoint pa = new bpoint(rr+stepRow,next.column);
                if (available.Contains(pa))
                {
                    path.Add(pa);
                }
                else
                {
                    nopath = true;
                    break;
                }
            }
        }
        if (!nopath)
        {
            int firstidx = path.IndexOf(solution[trynum][0]);
            int lastidx = path.IndexOf(solution[trynum][solution[trynum].Count-1]);
            if (firstidx!=-1 || lastidx!=-1)
            {
                if (firstidx!=-1)
                {
                    path.RemoveRange(firstidx+1,path.Count-1-firstidx);
                }
                else if(lastidx!=-1)
                {
                    path.RemoveRange(lastidx+1,path.Count-1-lastidx);
                }
                trying.AddRange(path);
                endMove();
            }
            else
            {
                trying.AddRange(path);
            }
            return true;
        }
        // Both L-shaped routes are blocked, so the move is ignored.
        return false;
    }
    /// <summary>
    /// Resets all per-level state and rebuilds the solution and bounds from the decoded level text.
    /// </summary>
    void loadGame(string gameString){
        solution.Clear();
        solved.Clear();
        steps.Clear();
        stepnums.Clear();
        maxcol = maxrow = -99;
        minrow = mincol = 99;
        // Segments are separated by '#'; each is a run of letter pairs, row then column, with 'A'
        // as 0. For example "AABACA" gives the path (0,0), (1,0), (2,0).
        string[] list = gameString.Split('#');
        int count = 0;
        foreach (string s in list){
            // A segment needs at least two points, which is four characters; shorter pieces such
            // as empty strings from trailing separators are skipped.
            if (s.Length<4){
                continue;
            }
            int curr = s[0]-'A';
            int curc = s[1]-'A';
            maxrow = Mathf.Max(maxrow,curr);
            maxcol = Mathf.Max(maxcol,curc);
            minrow = Mathf.Min(minrow,curr);
            mincol = Mathf.Min(mincol,curc);
            count ++;
            List<bpoint> pathList=new List<bpoint>();
            pathList.Add(new bpoint(curr,curc));
            // The i+1 bound drops a trailing odd character instead of reading past the end.
            for(int i=2;i+1<s.Length;i+=2){
                curr = s[i]-'A';
                curc = s[i+1]-'A';
                maxrow = Mathf.Max(maxrow,curr);
                maxcol = Mathf.Max(maxcol,curc);
                minrow = Mathf.Min(minrow,curr);
                mincol = Mathf.Min(mincol,curc);
                pathList.Add(new bpoint(curr,curc)); 
            }
            solution[count] = pathList;
        }
        // For rows 0..4 this gives rows 5 and midrow 2.0.
        rows = maxrow-minrow+1;
        columns = maxcol-mincol+1;
        midrow = 0.5f*(maxrow+minrow);
        midcol = 0.5f*(maxcol+mincol);
    }
    public void verify(){
    }
    /// <summary>
    /// Starts a level: clears the segment pools and creates four layer nodes, whose creation order
    /// sets their sibling order and so which layer draws on top, with numbers drawn last.
    /// </summary>
    public override void newgame()
    {
        cells.Clear();
        reuse.Clear();
        base.newgame();
        baseNode = Instantiate(empty,parent,false).transform;
        hintNode = Instantiate(empty,parent,false).transform;
        pathNode = Instantiate(empty,parent,false).transform;
        numberNode = Instantiate(empty,parent,false).transform;
        if (levels.Length==0)
        {
            levels = (Resources.Load("unitylink") as TextAsset).text.Split('\n');
        }
        // The level index counts every level of the lower difficulties in the current mode and
        // then adds the chosen game number.
        int idx = playdata.sgame;
        for (int ii=0;ii<playdata.sdiff;ii++)
        {
            idx += playdata.getTotal(playdata.getMode(),ii);
        }
        loadGame(utString.decode(levels[idx]));
        drawBoard();
    }
    void Update()
    {
    }
    /// <summary>
    /// Draws one dot per solution cell, colours and numbers only the two endpoints, then scales the
    /// parent so the board fits the rect.
    /// </summary>
    void drawBoard(){
        foreach (KeyValuePair<int,List<bpoint>> pair in solution) {
            for (int ii=0; ii<pair.Value.Count; ii++ ){
                GameObject cell = Instantiate(pfdot,baseNode,false);
                if (ii==0 || ii==pair.Value.Count-1)
                {
                    cell.GetComponent<Image>().color = getBaseColor(pair.Key);
                    GameObject number = Instantiate(pfnum,numberNode,false);
                    number.GetComponent<Text>().text = pair.Key.ToString();
                    number.transform.localPosition = grid2pos(pair.Value[ii]);
                }
                cell.transform.localPosition = grid2pos(pair.Value[ii]);
                cell.transform.localScale = Vector3.one *0.32f;
            }
        }
        // Board size plus a 30-unit margin; for example five columns give 630, and a 900-wide rect
        // gives a factor of about 1.43 unless the height limit is smaller.
        float tw = udist*columns+30;
        float th = udist*rows+30;
        Rect rc = GetComponent<RectTransform>().rect;
        float factor = rc.width/tw;
        factor = Mathf.Min(factor,rc.height/th);
        parent.localScale = Vector3.one*factor;
    }
    /// <summary>
    /// Treats the board as rows 0..rows-1 and columns 0..columns-1.
    /// </summary>
    bool isValid(bpoint pt){
        return pt.row>=0 && pt.column>=0 && pt.row<rows && pt.column<columns;
    }
    /// <summary>
    /// Hides and pools every segment from the last redraw, then draws the current path and each
    /// committed path that does not share a cell with it. Segments drawn by showtip are not in
    /// cells, so they stay on screen.
    /// </summary>
    void redraw(){

        foreach (GameObject cell in cells){
            cell.SetActive(false);
            reuse.Push(cell);
        }
        cells.Clear();
        for (int ii=1; ii<trying.Count;ii++)
        {
            bpoint prev = trying[ii-1];
            bpoint curr = trying[ii];
            GameObject cell = getCell();
            cells.Push(cell);
            // Each segment sits halfway between two neighbouring cells and is turned 90 degrees
            // when the step changes row.
            cell.transform.localPosition = grid2pos(prev)/2 + grid2pos(curr)/2;
            cell.GetComponent<Image>().color = getBaseColor(trynum);
            cell.transform.localRotation = Quaternion.Euler(0,0,prev.row==curr.row?0:90);
        }
        foreach(KeyValuePair<int,List<bpoint>> pair in steps)
        {
            if (isCross(pair.Value, trying)){
                continue;
            }
            for (int ii=1; ii<pair.Value.Count;ii++)
            {
                bpoint prev = pair.Value[ii-1];
                bpoint curr = pair.Value[ii];
                GameObject cell = getCell();
                cells.Push(cell);
                cell.transform.localPosition = grid2pos(prev)/2 + grid2pos(curr)/2;
                cell.GetComponent<Image>().color = getBaseColor(pair.Key);
                cell.transform.localRotation = Quaternion.Euler(0,0,prev.row==curr.row?0:90);
            }
        }
    }
    bool isCross(List<bpoint> pa, List<bpoint> pb)
    {
        foreach (bpoint pt in pa)
        {
            if (pb.Contains(pt)) {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Takes a pooled segment when one is free and creates one under pathNode only otherwise, so
    /// redraw does not keep creating objects.
    /// </summary>
    GameObject getCell(){
        GameObject cell;
        if (reuse.Count>0)
        {
            cell = reuse.Pop();
            cell.SetActive(true);
        }
        else
        {
            cell = Instantiate(pfpath,pathNode,false);
            cell.transform.localScale =Vector3.one*0.32f;
            cell.GetComponent<RectTransform>().sizeDelta = new Vector2 (575, 200);
        }
        return cell;
    }
    /// <summary>
    /// Commits the finished drag. A path of one cell, which is just a tap, is dropped. A longer one
    /// removes every committed path it crosses and is stored as a copy, because trying is cleared
    /// right after.
    /// </summary>
    void endMove(){
        if (allowAction)
        {
            if (trying.Count>0){
                if (trying.Count>1)
                {

                    foreach(int key in stepnums){
                        if (isCross(trying,steps[key]))
                        {
                            steps.Remove(key);
                        }
                    }
                    // Rebuilds the key list from the remaining steps and puts the new path last so
                    // stepback removes from it first.
                    stepnums = new List<int>(steps.Keys);
                    stepnums.Add(trynum);
                    steps[trynum] = new List<bpoint>();
                    foreach (bpoint pt in trying)
                    {
                        steps[trynum].Add(pt);
                    }
                }
                trying.Clear();
                if (iswin()){
                    allowAction = false;
                    onNoMove();
                }
            }
        }
    }
    /// <summary>
    /// Counts the cells covered by hinted and committed paths and wins when that equals the box
    /// size, for example 25 on a 5x5 board; this relies on crossing paths having been removed so no
    /// cell counts twice.
    /// </summary>
    bool iswin(){
        int total = 0;
        foreach (int key in solved){
            total += solution[key].Count;
        }
        foreach (int key in stepnums){
            total += steps[key].Count;
        }
        return total == rows*columns;
    }
    /// <summary>
    /// Starts a drag and returns true only when the touch lands on a committed path or on an
    /// endpoint of an unsolved pair.
    /// </summary>
    public override bool onTouch()
    {
        trying.Clear();
        if (allowAction)
        {
            // Measures the touch from the centre of cell (-50,-50) shifted by half a cell, then
            // subtracts 50, so the int cast, which truncates toward zero, still rounds down for
            // touches left of or below the board. A touch at the centre of cell (0,0) gives 50.5
            // cell widths, which becomes 50 and then 0.
            Vector3 posx = parent.InverseTransformPoint(Input.mousePosition)-grid2pos(new bpoint(-50,-50))+new Vector3(udist/2,udist/2);
            int rp = (int)(posx.y/udist)-50;
            int cp = (int)(posx.x/udist)-50;
            bpoint pt = new bpoint(rp,cp);
            if (isValid(pt)){
                foreach (int key in solved){
                    if (solution[key].Contains(pt)){
                        return false;
                    }
                }
                // Touching a committed path takes it back as the current path and removes it from
                // the committed set, so releasing later commits it again under the same key.
                foreach (int key in stepnums){
                    if (steps[key].Contains(pt)){
                        trynum = key;
                        trying = steps[key];
                        steps.Remove(key);
                        stepnums.Remove(key);
                        int idx = trying.IndexOf(pt);
                        // The path is cut after the touched cell; if that cell is already the last
                        // and is an endpoint, drawing restarts from that endpoint alone.
                        if (idx+1!=trying.Count)
                        {
                            trying.RemoveRange(idx+1,trying.Count-idx-1);
                            redraw();
                        }
                        else if (solution[key][0].isEqual(pt) ||solution[key][solution[key].Count-1].isEqual(pt))
                        {
                            trying.Clear();
                            trying.Add(pt);
                            redraw();
                        }
                        lightNode.gameObject.SetActive(true);
                        Color color = getBaseColor(key);
                        color.a = 0.5f;
                        lightNode.GetComponent<Image>().color = color;
                        lightNode.transform.localPosition = transform.InverseTransformPoint(Input.mousePosition);
                        return true;
                    }
                }
                // Touching a free endpoint of an unsolved pair starts a new path from it and
                // discards any committed path of that pair.
                foreach (KeyValuePair<int,List<bpoint>> pair in solution)
                {
                    if (!solved.Contains(pair.Key) && (pair.Value[0].isEqual(pt) ||pair.Value[pair.Value.Count-1].isEqual(pt)))
                    {
                        trynum = pair.Key;
                        trying.Add(pt);
                        if (stepnums.Contains(pair.Key))
                        {
                            stepnums.Remove(pair.Key);
                            steps.Remove(pair.Key);
                            redraw();
                        }
                        lightNode.gameObject.SetActive(true);
                        Color color = getBaseColor(pair.Key);
                        color.a = 0.5f;
                        lightNode.GetComponent<Image>().color = color;
                        lightNode.transform.localPosition = transform.InverseTransformPoint(Input.mousePosition);
                        return true;
                    }
                }
            }
        }
        return false;
    }

    public override void onDrag()
    {
        tryWithTouch();
    }
    public override void onEnd()
    {
        lightNode.gameObject.SetActive(false);
        endMove();
    }
    public override void onCancel()
    {
        lightNode.gameObject.SetActive(false);
        endMove();
    }
    /// <summary>
    /// Follows the finger while a path is being drawn: moves the highlight, maps the touch to a
    /// cell with the same offset rule as onTouch, and redraws only when tryMove changed the path.
    /// </summary>
    void tryWithTouch(){
        if (!allowAction || trying.Count<=0)
        {
            return;
        }
        Vector3 posx = parent.InverseTransformPoint(Input.mousePosition);
        lightNode.transform.localPosition = transform.InverseTransformPoint(Input.mousePosition);
        Vector3 pos2 = posx-grid2pos(new bpoint(-50,-50))+new Vector3(udist/2,udist/2);
        int rp = (int)(pos2.y/udist)-50;
        int cp = (int)(pos2.x/udist)-50;
        if (tryMove(new bpoint(rp,cp))){
            redraw();
            if (trying.Count<=0)
            {
                // trying is empty here only when endMove committed a path, and the sound name uses
                // the number of committed paths.
                Audio.playSound("color"+steps.Count);
            }
        }
        
    }
    /// <summary>
    /// Rows grow upward on screen; with five columns, midcol is 2 and column 0 sits at x = -240.
    /// </summary>
    Vector3 grid2pos(bpoint pt){
        return new Vector3((pt.column-midcol)*udist,(pt.row-midrow)*udist);
    }
    /// <summary>
    /// Removes the last cell of the most recently committed path and drops that path once it is
    /// down to one cell.
    /// </summary>
    public override void stepback(){
        if (steps.Count>0){
            int key = stepnums[stepnums.Count-1];
            List<bpoint> nodes = steps[key];
            nodes.RemoveAt(nodes.Count-1);
            if (nodes.Count<=1)
            {
                steps.Remove(key);
                stepnums.Remove(key);
            }
            redraw();
        }
    }
    /// <summary>
    /// Clears committed paths only; hinted paths stay solved and their segments stay shown.
    /// </summary>
    public override void replay(){
        steps.Clear();
        stepnums.Clear();
        redraw();
    }
    /// <summary>
    /// Reveals the full solution of one unsolved pair, preferring pairs with no committed path
    /// while there are any. Committed paths that cross the hint are removed, and its segments are
    /// drawn outside cells so later redraws keep them.
    /// </summary>
    public override bool showtip(){
        int breakkey;
        List<int> nonsolved = new List<int>();
        foreach (KeyValuePair<int,List<bpoint>> pair in solution) {
            if (!solved.Contains(pair.Key))
            {
                nonsolved.Add(pair.Key);
            }
        }
        // Fewer committed paths than unsolved pairs means at least one unsolved pair has no
        // committed path, so filtering out the committed keys leaves a pair to pick.
        if (steps.Count<nonsolved.Count)
        {
            foreach (int key in stepnums){
                nonsolved.Remove(key);
            }
            breakkey = nonsolved[Random.Range(0,nonsolved.Count)];
        }
        else
        {
            // Every unsolved pair already has a committed path, so a random one is picked and its
            // path is replaced by the hint.
            breakkey = nonsolved[Random.Range(0,nonsolved.Count)];
            steps.Remove(breakkey);
            stepnums.Remove(breakkey);
        }
        solved.Add(breakkey);
        foreach (int key in stepnums){
            if (isCross(solution[breakkey],steps[key]))
            {
                steps.Remove(key);
            }
        }
        stepnums = new List<int>(steps.Keys);
        redraw();
        for (int ii=1; ii<solution[breakkey].Count;ii++)
        {
            bpoint prev = solution[breakkey][ii-1];
            bpoint curr = solution[breakkey][ii];
            GameObject cell = getCell();
            cell.transform.localPosition = grid2pos(prev)/2 + grid2pos(curr)/2;
            cell.GetComponent<Image>().color = getBaseColor(breakkey);
            cell.transform.localRotation = Quaternion.Euler(0,0,prev.row==curr.row?0:90);
        }
        if (iswin())
        {
            allowAction = false;
            onNoMove();
        }
        return true;
    }
    /// <summary>
    /// Each hint costs one unit.
    /// </summary>
    public override int tipcost()
    {
        return 1;
    }

}
