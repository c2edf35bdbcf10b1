/*
 * Runs a block-placing game on top of a gameBoard, which holds the grid, the candidate shapes, the
 * score and the save data. Three candidates are dealt and slid in from the right. A touch lifts
 * the candidate nearest the finger, dragging projects it onto the nearest grid point, and release
 * either places it there or sends it back to its slot. After a placement, a delayed callback deals
 * three new shapes once all are used; otherwise it saves and checks whether any candidate still
 * fits. allowAction blocks input while these animations run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class blocks : MonoBehaviour {
	private readonly int totalcands=3;
	public int score;
	bool inTouch=false;
	public bool allowAction=true;
	int movenode=-1;
	intPoint prevpt=intPoint.nopt;
	Vector3 prevpos=Vector3.zero;
	bool cleansed=false;
	public gameBoard board;
	public void newgame(){
		score=0;
		allowAction=true;
		cleansed=false;
		board.loadBoard();
		if(!board.loadSave()) doRefresh();
		score=board.myscore;
		cleansed=board.cleansed;
	}
	void doRefresh(bool fitall=false){
		for(int i=0;i<totalcands;i++){
			board.createRandomShape(i,fitall);
		}
		// If none of the three fits, one random candidate is swapped for a shape of the same
		// color. Every shape index whose probe fits is shuffled, and the indexes are tried in turn
		// until one fits.
		if(isGameEnd()){//no existing move possible, replace one with simple
			int it=UnityEngine.Random.Range(0,totalcands);
			int col=board.candidates[it].headnode.origColor;
			List<int> targets=new List<int>();
			for(int i=0;i<triShape.totalShapes;i++){
				List<intPoint> probe=board.getShaoe(i);
				if(board.canUse(probe)){
					targets.Add(i);
				}
			}
			utList.Shuffle<int>(targets);
			foreach(var j in targets){
				triShape test=board.createCertainShape(j,col);
				if(board.canUse(test)){
					Destroy(board.candidates[it].gameObject);
					board.candidates[it]=test;
					break;
				}
				Destroy(test.gameObject);
			}
		}
		for(int i=0;i<totalcands;i++){
			board.candidates[i].transform.localScale=board.candScale;
			// Each candidate starts 1242 units to the right of its slot and slides left into place
			// over 0.25s.
			board.candidates[i].transform.localPosition=board.getPosition4candidate(i)+new Vector3(1242,0);
			actionManager.run(board.candidates[i].gameObject,skMove.by(0.25f,new Vector3(-1242,0)));
		}
		// Input returns and the end-of-game check runs only after the slide, because allowAction
		// is cleared below in this same frame.
		actionManager.run(gameObject,skSequence.create(new skAction[]{
			skDelay.wait(0.25f),
			skCallfunc.create(()=>{		
				allowAction=true;
				if(isGameEnd()) onNoMove();
			})
		}));
		allowAction=false;
		board.saveGame();
		board.checkAll();
	}
	bool isGameEnd(){
		for(int i=0;i<totalcands;i++){
			if(board.canUse(board.candidates[i])) return false;
		}
		return true;
	}
	void onNoMove(){
		gameBoard.deleteSave();
		allowAction=false;
		// Once cleanse has been used, having no move dispatches gover; before that it dispatches
		// nomove.
		if(cleansed) utEvent.dispatchEvent(macros.bevent_gover);
		else {
			utEvent.dispatchEvent(macros.bevent_nomove);
		}
	}
	public float prepareWin(){
		return board.gameOver();
	}
	public void cleanse(){
		allowAction=true;
		cleansed=true;
		board.cleanse();
		doRefresh(true);
	}
	public Transform clone(Transform parent){
		return board.clone(parent);
	}
	void Update(){
		// If the finger lifts without an onEnd, the drag is cancelled.
		if(inTouch&&Input.touchCount<=0) onCancel();
	}
	public void onTouch() {
		inTouch=false;
		if(!allowAction) return;
		movenode=-1;
		prevpt=intPoint.nopt;
		Vector3 mypoint=transform.InverseTransformPoint(Input.mousePosition);
		for(int i=0;i<totalcands;i++){
			// A touch picks the first existing candidate whose slot lies within 200 local units.
			if(board.candidates[i]&&Vector3.Distance(mypoint,board.getPosition4candidate(i))<=200){
				movenode=i;
				prevpos=mypoint;
				Transform tr=board.candidates[i].transform;
				tr.localScale=Vector3.one;
				// The shape is lifted 500 units at full scale and drawn last so it sits on top.
				tr.localPosition+=new Vector3(0,500);
				tr.SetAsLastSibling();
				inTouch=true;
				break;
			}
		}
	}
	public void onMove() {
		if(!inTouch) return;
		if(movenode<0||movenode>=totalcands||board.candidates[movenode]==null) return;
		Vector3 mypoint=transform.InverseTransformPoint(Input.mousePosition);
		triShape candi=board.candidates[movenode];
		candi.transform.localPosition+=mypoint-prevpos;
		prevpos=mypoint;
		// The board preview is redrawn only when the nearest grid point changes.
		intPoint next=board.getNearest(candi,candi.transform.localPosition);
		if(!next.isEqual(prevpt)){
			prevpt=next;
			board.project(candi,next);
		}
	}
	public void onEnd() {
		if(inTouch){
			if(movenode>=0&&movenode<totalcands&&board.candidates[movenode]!=null){
				// nopt means no spot was found, so the shape goes back to its slot at candidate
				// scale.
				if(prevpt.isEqual(intPoint.nopt)){
					Transform tr=board.candidates[movenode].transform;
					tr.localPosition=board.getPosition4candidate(movenode);
					tr.localScale=board.candScale;
				}else{
					var now=board.place(board.candidates[movenode],prevpt);
					board.candidates[movenode]=null;
					this.score=board.myscore;
					utEvent.dispatchEvent(macros.gevent_score);
					bool empty=true;
					for(int i=0;i<totalcands;i++){
						if(board.candidates[i]!=null){
							empty=false;
							break;
						}
					}
					// Waits board.cleanTime when the returned point's column is positive,
					// otherwise 0.01s. The callback uses the empty flag computed at placement.
					actionManager.run(gameObject,skSequence.create(new skAction[]{
						skDelay.wait(now.column>0?board.cleanTime:0.01f),
						skCallfunc.create(()=>{
							if(empty) {
								doRefresh();		
							}else {
								board.saveGame();
								board.checkAll();
								if(isGameEnd()){
									onNoMove();
								}
							}
						})
					}));					
				}
			}
			movenode=-1;
			board.project(null,intPoint.nopt);
		}
		inTouch=false;
	}
	public void onCancel(){
		if(!inTouch) return;
		if(movenode>=0&&movenode<totalcands&&board.candidates[movenode]!=null){
			Transform tr=board.candidates[movenode].transform;
			tr.localPosition=board.getPosition4candidate(movenode);
			tr.localScale=board.candScale;
		}
		movenode=-1;
		board.project(null,intPoint.nopt);
		inTouch=false;
	}
}
