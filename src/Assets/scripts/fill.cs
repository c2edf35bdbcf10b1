/*
 * Runs a one-stroke path puzzle. A decoded level string gives an ordered list of grid points
 * forming one path, and the player must draw a path that starts at either end and covers every
 * point. loadGame parses the path and its bounds, and drawBoard places the dots and shrinks the
 * view to fit. Each touch is turned into a grid cell, tryMove decides whether to extend, cut back,
 * restart or reject, and drawStep and drawAttempt draw the result. The first level shows a looping
 * hand animation, and showtip reveals the stored path once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Linq;
/// <summary>
/// Redraw means the drawn path must be rebuilt, and Append means one segment is added.
/// </summary>
enum MoveResult{Fail,Redraw,Append,Win}
public class fillGame : gameNode {
	/// <summary>
	/// Static, so the level file is loaded once and shared by all instances.
	/// </summary>
	static string[] levels=new string[0];
	List<bpoint> board=new List<bpoint>();
	List<bpoint> moves=new List<bpoint>();
//axis
	//    -->	x
	//	|
	//	|
	//	|--
	//	\/  y
	int maxrow;
	int maxcol;
	int minrow=99;
	int mincol=99;
	int rows,columns;
	float midrow,midcol;
	float udist=190.68f;//top/bottom=1136
	Transform baseNode,pathNode,hintNode;
	bool tipped;
	public GameObject pftutor;
	GameObject hand;
	public GameObject pfdot,pfpath;
	bool isTail(bpoint pt){
		return pt.isEqual(board[0])||pt.isEqual(board[board.Count-1]);
	}
	MoveResult tryMove(bpoint next){
		if(!board.Contains(next)) return MoveResult.Fail;
		if(moves.Count>0){
			int index=moves.IndexOf(next);
			// Touching a point already in the path cuts everything after it, e.g. A,B,C,D touched
			// at B leaves A,B.
			if(index>=0){//backtrack (up->left->up)
				if(index+1==moves.Count) return MoveResult.Fail;//same as the last one
				moves.RemoveRange(index+1,moves.Count-index-1);
				return MoveResult.Redraw;
			}
			if(next.isAdjacent(moves[moves.Count-1])){
				moves.Add(next);
				// Revisits always cut the path, so reaching the board's count means every point is
				// covered.
				if(moves.Count==board.Count) return MoveResult.Win;
				// Reaching an endpoint before covering everything restarts the path from that
				// endpoint.
				if(isTail(next)){
					moves.Clear();
					moves.Add(next);
					return MoveResult.Redraw;
				}
				return MoveResult.Append;
			}
			if(isTail(next)){
				moves.Clear();
				moves.Add(next);
				return MoveResult.Redraw;
			}
			return MoveResult.Fail;
		}else{
			// The first point must be one of the two endpoints of the stored path.
			if(isTail(next)){
				moves.Add(next);
				return MoveResult.Append;
			}
			return MoveResult.Fail;
		}
	}
	void loadGame(string game){
		board.Clear();
		moves.Clear();
		// The letters give the start row and column from 'A', then (direction, steps) pairs
		// follow. Direction 0 is +column, 1 is +row, 2 is -column and 3 is -row. For example,
		// "AABC" gives (0,0),(1,0),(2,0), and a trailing odd character is ignored.
		int curRow=game[0]-'A';
		int curCol=game[1]-'A';
		maxrow=minrow=curRow;
		maxcol=mincol=curCol;
		board.Add(new bpoint(curRow,curCol));
		for(int i=2;i+1<game.Length;i+=2){
			int dir=game[i]-'A';
			int steps=game[i+1]-'A';
			int dr=0;
			if(dir==3) dr=-1;
			else if(dir==1) dr=1;
			int dc=0;
			if(dir==2) dc=-1;
			else if(dir==0) dc=1;
			for(int j=0;j<steps;j++){
				curRow+=dr;curCol+=dc;
				maxrow=Mathf.Max(maxrow,curRow);
				maxcol=Mathf.Max(maxcol,curCol);
				minrow=Mathf.Min(minrow,curRow);
				mincol=Mathf.Min(mincol,curCol);

				board.Add(new bpoint(curRow,curCol));
			}
		}
		rows=maxrow-minrow+1;
		columns=maxcol-mincol+1;
		midrow=0.5f*(maxrow+minrow);
		midcol=0.5f*(maxcol+mincol);
	}
	public void verify(){
	}
	public override void newgame(){
		base.newgame();
		hintNode=Instantiate(empty,parent,false).transform;
		baseNode=Instantiate(empty,parent,false).transform;
		pathNode=Instantiate(empty,parent,false).transform;
		if(levels.Length==0) levels=(Resources.Load("unityfill") as TextAsset).text.Split(new char[]{'\n'});
		int index=playdata.sgame;
		// The level index counts sgame plus the levels of every lower difficulty in the current
		// mode.
		for(int i=0;i<playdata.sdiff;i++) index+=playdata.getTotal(playdata.getMode(),i);
		loadGame(utString.decode(levels[index]));
		drawBoard();
		tipped=false;
		if(playdata.sdiff==0&&playdata.sgame==0){//tutorial
			GameObject obj=Instantiate(pftutor,parent,false);
			hand=obj;
			var rt=obj.GetComponent<RectTransform>();
			rt.pivot=new Vector2(0.093f,1);
			var my=obj.GetComponent<Image>();
			my.sprite=Resources.Load<Sprite>("tutor");
			my.SetNativeSize();
			obj.transform.localPosition=grid2pos(board[board.Count-1]);
			List<skAction> actions=new List<skAction>();
			// The hand jumps up udist and appears at once, traces right, down and left over 0.3s
			// each, re-enables input, then fades over 3s, for a 3.9s loop; input stays off until
			// the first pass.
			actions.Add(skMove.by(0,new Vector3(0,udist)));
			actions.Add(skFade.to(0,0,1));
			actions.Add(skMove.by(0.3f,new Vector3(udist,0)));
			actions.Add(skMove.by(0.3f,new Vector3(0,-udist)));
			actions.Add(skMove.by(0.3f,new Vector3(-udist,0)));
			actions.Add(skCallfunc.create(()=>{
				allowAction=true;
			}));
			actions.Add(skFade.to(3,1,0));
			actionManager.run(obj,skRepeatForever.create(skSequence.create(actions.ToArray())));
			allowAction=false;
		}
	}
	void Update(){
	}
	void drawBoard(){
		for(int i=0;i<board.Count;i++){
			GameObject dot=Instantiate(pfdot,baseNode,false);
			if(isTail(board[i])) dot.GetComponent<Image>().color=new Color(0xff/255f,0xB3/255f,0x1E/255f);
			dot.transform.localPosition=grid2pos(board[i]);
		}
//resize for various resolution screen
		float height=udist*columns+60*2;
		float width=udist*rows+60*2;
		var rect=GetComponent<RectTransform>().rect;
		float ratio=1;
		// The scale only shrinks, to the smaller fitting ratio. For example, 7 columns need
		// 1454.76 units, so a width of 1080 gives about 0.742.
		if(height>rect.width) ratio=rect.width/height;
		if(width>rect.height) ratio=Mathf.Min(ratio,rect.height/width);
		parent.localScale=Vector3.one*ratio;
	}
	public override bool onTouch() {
		if(allowAction){
			if(hand!=null){
				Destroy(hand);
				hand=null;
			}
			lightNode.gameObject.SetActive(true);
			lightNode.transform.localPosition=transform.InverseTransformPoint(Input.mousePosition);
		}
		return allowAction;
	}
	public override void onDrag() {
		tryWithTouch();
	}
	public override void onEnd() {
		tryWithTouch();
		lightNode.gameObject.SetActive(false);
	}
	public override void onCancel() {
		lightNode.gameObject.SetActive(false);
	}
	void tryWithTouch(){
		if(!allowAction) return;
		Vector3 mypoint=parent.InverseTransformPoint(Input.mousePosition);
		lightNode.transform.localPosition=transform.InverseTransformPoint(Input.mousePosition);
		// Shifting by the position of cell (-50,-50) plus half a cell lets the int cast round to
		// the nearest cell on positive values. A touch exactly on cell (r,c) yields c+50 and r+50
		// before the 50 is removed.
		Vector3 bias=mypoint-grid2pos(new bpoint(-50,-50))+new Vector3(udist/2,udist/2);
		int curRow=(int)(bias.y/udist)-50;
		int curCol=(int)(bias.x/udist)-50;
		MoveResult ret=tryMove(new bpoint(curRow,curCol));
		if(ret!=MoveResult.Fail){
			if(ret==MoveResult.Redraw) drawAttempt();
			else {
				drawStep(moves.Count-1);
				if(ret==MoveResult.Win) onNoMove();
			}
			Audio.playSound("draw");
		}
	}
	void drawAttempt(){
		Destroy(pathNode.gameObject);
		pathNode=Instantiate(empty,parent,false).transform;
		for(int i=0;i<moves.Count;i++) drawStep(i);
	}
	/// <summary>
	/// Each segment sits midway between two consecutive points and is turned 90 degrees when the
	/// row changes; step 0 draws nothing.
	/// </summary>
	void drawStep(int step){
		if(step>0){
			bpoint prev=moves[step-1],now=moves[step];
			GameObject newpiece=Instantiate(pfpath,pathNode,false);
			newpiece.transform.localPosition=grid2pos(prev)/2+grid2pos(now)/2;
			if(prev.row!=now.row) newpiece.transform.localRotation=Quaternion.Euler(0,0,90);
		}
	}
	Vector3 grid2pos(bpoint pt){
		return new Vector3((pt.column-midcol)*udist,(pt.row-midrow)*udist);
	}
	public override void stepback(){
		if(moves.Count>0){
			moves.RemoveAt(moves.Count-1);
			drawAttempt();
		}
	}
	public override void replay() {
		moves.Clear();
		drawAttempt();
	}
	/// <summary>
	/// Works once per level: it clears the player's path, then fades in each segment of the stored
	/// path 0.1s after the previous one.
	/// </summary>
	public override bool showtip() {
		if(tipped) return false;
		tipped=true;
		replay();
		for(int i=1;i<board.Count;i++){
			bpoint prev=board[i-1],now=board[i];
			GameObject obj=Instantiate(pfpath,hintNode,false);
			obj.GetComponent<Image>().color=new Color(222/255f,224/255f,226/255f,0);
			obj.transform.localPosition=grid2pos(prev)/2+grid2pos(now)/2;
			if(prev.row!=now.row) obj.transform.localRotation=Quaternion.Euler(0,0,90);
			actionManager.run(obj,skSequence.create(new skAction[]{
				skDelay.wait(0.1f*i-0.1f),
				skFade.to(0,0,1),
			}));
		}
		return true;
	}
	public override int tipcost() {
		return tipped?0:1;
	}
}
