/*
 * Runs a one-stroke line puzzle: a level lists dots on a grid and the edges between them, and the
 * player traces edges one after another, each from the last endpoint, never reusing one. newgame
 * builds four layers under parent, picks the level from a cached text resource, parses it with
 * loadGame and draws it with drawBoard. The touch handlers then add to moves one edge at a time,
 * with tryNode as the rubber-band line to the pointer. Each entry in moves has a matching child of
 * pathNode at the same index, which stepback relies on. Filling moves to board's size ends the
 * game through onNoMove.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class lineGame:gameNode{    
    int maxrow,maxcol;
    /// <summary>
    /// Minimums start at 99 and maximums at -99 so the first dot replaces both; loadGame resets
    /// them for each level.
    /// </summary>
    int minrow=99,mincol=99;
    int rows,columns;
    float midrow,midcol;
    /// <summary>
    /// Puzzle edges as pairs of 0-based dot indices.
    /// </summary>
    List<lineIndex> board=new List<lineIndex>();
    /// <summary>
    /// Edges the player has traced, in order; prevpt of each is the dot the stroke left from.
    /// </summary>
    List<lineIndex> moves=new List<lineIndex>();
    List<bpoint> dots=new List<bpoint>();
    /// <summary>
    /// Sibling order under parent sets draw order, so dots end up above the rubber band, the traced
    /// strokes and the board edges.
    /// </summary>
    Transform baseNode,pathNode,tryNode,dotNode;

    public GameObject pfdot,pfpath;
    /// <summary>
    /// Grid spacing in parent units; drawBoard overwrites it to fit the panel.
    /// </summary>
    float udist=72f;
    /// <summary>
    /// Dot the current stroke extends from, or -1 when a fresh touch hit no dot.
    /// </summary>
    int touchIndex;
    float touchThreshold=88f;

    /// <summary>
    /// Static, so the resource is loaded and split only once and is shared by every instance.
    /// </summary>
    private static string[] levels=new string[0];

    void loadGame(string game){
        board.Clear();
        moves.Clear();
        maxrow=maxcol=-99;
        minrow=mincol=99;
        // Only the last two '*' sections are read: dots, then edges.
        var sections=game.Split('*');
        // For "(2:5)(3:1)" the split gives "", "2:5", "", "3:1", "", so the odd entries hold the
        // coordinates.
        var points=sections[sections.Length-2].Split('(',')');
        var edges=sections[sections.Length-1].Split('-','=');
        for(int i=0;i+1<edges.Length;i+=2){
            // "1-2=2-3" splits into 1,2,2,3 and becomes edges (0,1) and (1,2); the shift to
            // 0-based makes indices match dots and the children of dotNode.
            board.Add(new lineIndex(int.Parse(edges[i])-1,int.Parse(edges[i+1])-1));
        }
        dots.Clear();
        for(int i=0;i+1<points.Length;i+=2){
            var xy=points[i+1].Split(':');
            // The first number is the column and the second the row.
            int row=int.Parse(xy[1]),colum=int.Parse(xy[0]);
            maxrow=Mathf.Max(maxrow,row);maxcol=Mathf.Max(maxcol,colum);
            minrow=Mathf.Min(minrow,row);mincol=Mathf.Min(mincol,colum);
            dots.Add(new bpoint(row,colum));
        }
        rows=maxrow-minrow+1;columns=maxcol-mincol+1;
        // Rows spanning 2..6 give rows=5 and midrow=4, which grid2pos uses to center the board on
        // the origin.
        midrow=0.5f*(maxrow+minrow);midcol=0.5f*(maxcol+mincol);
    }
    public void verify(){
    }

    public override void newgame(){
        base.newgame();
        baseNode=Instantiate(empty,parent,false).transform;
        pathNode=Instantiate(empty,parent,false).transform;

        tryNode=Instantiate(pfpath,parent,false).transform;
        tryNode.GetComponent<Image>().color=new Color(255f/255f, 179f/255f, 30f/255f);
        tryNode.GetComponent<RectTransform>().pivot=new Vector2(0,0.5f);
        tryNode.gameObject.SetActive(false);
        dotNode=Instantiate(empty,parent,false).transform;

        if(levels.Length==0){
            levels=(Resources.Load("unityline") as TextAsset).text.Split('\n');
        }
        int igame=playdata.sgame;
        for(int i=0;i<playdata.sdiff;i++){
            igame+=playdata.getTotal(playdata.getMode(),i);
        }
        loadGame(utString.decode(levels[igame]));
        drawBoard();
    }
    void Update(){
    }

    void drawBoard(){
        Rect rect=GetComponent<RectTransform>().rect;
        float uhdist=(rect.width-100f)/columns;
        float uvdist=(rect.height-100f)/rows;
        // A 1000x1400 panel with 5 columns and 7 rows gives min(180, 185.7)=180, keeping a
        // 100-unit margin on the tighter axis.
        udist=Mathf.Min(uhdist,uvdist);

        for(int i=0;i<dots.Count;i++){
            // Dot i becomes child i of dotNode; every other method finds dot positions through
            // GetChild(index).
            var dot=Instantiate(pfdot,dotNode,false);
            dot.GetComponent<Image>().color=new Color(255f/255f, 133f/255f, 11f/255f);
            dot.transform.localPosition=grid2pos(dots[i]);
            // The very first level ignores the grid and places its dots on a circle of radius 500
            // at the listed angles.
            if(playdata.sdiff+playdata.sgame==0){
                float[] angle=new float[]{90f,162f,18f,234f,306f};
                float ag=angle[i]*Mathf.PI/180;
                dot.transform.localPosition=new Vector3(500f*Mathf.Cos(ag),500*Mathf.Sin(ag));
            }
            dot.transform.localScale=Vector3.one*0.36f;
        }
        for(int i=0;i<board.Count;i++){
            Vector3 from=dotNode.GetChild(board[i].prevpt).localPosition;
            Vector3 to=dotNode.GetChild(board[i].nextpt).localPosition;
            Transform obj=Instantiate(pfpath,baseNode,false).transform;
            // With the pivot at the left middle, the bar starts at from and its width is its
            // length; for from (0,0) to (0,100) the rotation is 90 and the width is 100.
            obj.GetComponent<RectTransform>().pivot=new Vector2(0,0.5f);
            obj.GetComponent<Image>().color=new Color(222f/255f, 224f/255f, 226f/255f);
            obj.localPosition=from;
            obj.localRotation=Quaternion.Euler(0,0,Vector3.SignedAngle(Vector3.right,to-from,Vector3.forward));
            obj.GetComponent<RectTransform>().sizeDelta=new Vector2(Vector3.Distance(from,to),24f);
        }
    }

    public override bool onTouch(){
        if(allowAction){
            if(moves.Count>0){
                // A continuing stroke must resume from the last endpoint, wherever the finger
                // lands.
                touchIndex=moves[moves.Count-1].nextpt;
            }else{
                touchIndex=-1;
                Vector3 p3=parent.InverseTransformPoint(Input.mousePosition);
                // The extra 0.1 lets a dot exactly at the threshold distance still count.
                float minDist=touchThreshold+0.1f;
                for(int i=0;i<dots.Count;i++){
                    float dist=Vector3.Distance(p3,dotNode.transform.GetChild(i).localPosition);
                    if(dist<minDist){
                        minDist=dist;
                        touchIndex=i;
                    }
                }
                if(touchIndex<0){
                    return false;
                }
            }
            lightNode.gameObject.SetActive(true);
            lightNode.transform.localPosition=transform.InverseTransformPoint(Input.mousePosition);
            tryNode.gameObject.SetActive(true);
            drawTrying();
            return true;
        }
        return false;
    }
    public override void onDrag(){
        tryWithTouch();
    }
    public override void onEnd(){
        tryNode.gameObject.SetActive(false);
        lightNode.gameObject.SetActive(false);
    }
    public override void onCancel(){
        tryNode.gameObject.SetActive(false);
        lightNode.gameObject.SetActive(false);
    }

    void drawTrying(){
        Vector3 from=dotNode.GetChild(touchIndex).localPosition;
        Vector3 to=parent.InverseTransformPoint(Input.mousePosition);
        tryNode.localPosition=from;
        tryNode.localRotation=Quaternion.Euler(0,0,Vector3.SignedAngle(Vector3.right,to-from,Vector3.forward));
        // 36 thick, matching traced strokes, against 24 for untraced board edges.
        tryNode.GetComponent<RectTransform>().sizeDelta=new Vector2(Vector3.Distance(from,to),36f);
    }
    void tryWithTouch(){
        if(!allowAction){return;}
        Vector3 pos=parent.InverseTransformPoint(Input.mousePosition);
        lightNode.transform.localPosition=transform.InverseTransformPoint(Input.mousePosition);
        drawTrying();
        int result=-1;
        float minDist=touchThreshold+0.1f;
        for(int i=0;i<dots.Count;i++){
            float dist=Vector3.Distance(pos,dotNode.transform.GetChild(i).localPosition);
            lineIndex index=new lineIndex(touchIndex,i);
            lineIndex i2=new lineIndex(i,touchIndex);
            // A target must be within reach, differ from the current dot, be a board edge in
            // either orientation and not be traced yet in either orientation; the nearest such dot
            // wins.
            if(dist<minDist&&i!=touchIndex){
                if(board.Contains(index)||board.Contains(i2)){
                    if(!moves.Contains(index)&&!moves.Contains(i2)){
                        minDist=dist;result=i;
                    }
                }
            }
        }
        if(result!=-1){
            moves.Add(new lineIndex(touchIndex,result));
            Audio.playSound("draw");
            drawStep(moves.Count-1);
            // Collapses the rubber band until the next drag redraws it from the new dot.
            tryNode.GetComponent<RectTransform>().sizeDelta=Vector2.zero;
            touchIndex=result;
            // Every board edge has been traced, so input stops and the game ends.
            if(moves.Count==board.Count){
                allowAction=false;
                onNoMove();
            }
        }
    }
    Transform drawStep(int step){
        Vector3 from=dotNode.GetChild(moves[step].prevpt).localPosition;
        Vector3 to=dotNode.GetChild(moves[step].nextpt).localPosition;
        Transform obj=Instantiate(pfpath,pathNode,false).transform;
        obj.GetComponent<RectTransform>().pivot=new Vector2(0,0.5f);
        obj.GetComponent<Image>().color=new Color(255f/255f, 179f/255f, 30f/255f);
        obj.localPosition=from;
        obj.localRotation=Quaternion.Euler(0,0,Vector3.SignedAngle(Vector3.right,to-from,Vector3.forward));
        obj.GetComponent<RectTransform>().sizeDelta=new Vector2(Vector3.Distance(from,to),36f);
        return obj;
    }
    Vector3 grid2pos(bpoint pt){
        return new Vector3((pt.column-midcol)*udist,(pt.row-midrow)*udist);
    }
    public override void stepback(){
        int n=moves.Count;
        if(n>0){
            moves.RemoveAt(n-1);
            // Child n-1 of pathNode is the stroke drawn for move n-1.
            Object.Destroy(pathNode.GetChild(n-1).gameObject);
        }
    }
    public override void replay(){
        while(moves.Count>0){
            stepback();
        }
    }
    public override bool showtip(){
        allowAction=false;
        // Clears the player's strokes, then animates the edges in board's stored order.
        replay();
        foreach(lineIndex index in board){
            moves.Add(index);
        }
        // Each stroke takes dt and they start in turn: 5 edges give min(0.3, 0.6)=0.3 and 1.5s in
        // all, 20 edges give 0.15 and 3s, so long solutions never exceed 3s.
        float dt=Mathf.Min(0.3f,3f/moves.Count);
        for(int i=0;i<moves.Count;i++){
            var step=drawStep(i);
            step.localScale=new Vector3(0,1);
            actionManager.run(step.gameObject,skSequence.create(
                skDelay.wait(dt*i),
                skScale.to(dt,new Vector3(0,1),Vector3.one)
            ));
        }
        // Fires onNoMove once the last stroke's animation has started and finished.
        actionManager.run(gameObject,skSequence.create(
            skDelay.wait(dt*moves.Count),
            skCallfunc.create(onNoMove)
        ));
        return true;
    }
    public override int tipcost(){
        // Price of one showtip call.
        return 1;
    }
}
