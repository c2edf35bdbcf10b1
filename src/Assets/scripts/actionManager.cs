/*
 * Runs timed actions on game objects. run attaches an actionManager that holds one action, and
 * Start, which Unity calls before the component's first Update, gives the action its target. Each
 * frame the manager passes the total elapsed time to the action, and the action computes its state
 * from that total. Once the action reports done, the manager removes itself, or the whole object
 * when removeOnFinish is set. Sequences, groups and repeat-forever wrap other actions and rewrite
 * the time they pass down.
 */
using UnityEngine;
public class actionManager : MonoBehaviour {
	public bool removeOnFinish{set;get;}
	skAction action;
	float elasped=0;
	void Start () {
		action.startWithTarget(gameObject);
	}
	void Update () {
		// The time is a running total since Start, not a per-frame delta.
		elasped+=Time.deltaTime;
		action.update(gameObject,elasped);
		if(action.isDone){
			if(removeOnFinish) Destroy(gameObject);
			else Destroy(this);
		}
	}
	/// <summary>
	/// The action is not started here but in Start, so the caller can still set removeOnFinish on
	/// the returned component in the same frame.
	/// </summary>
	public static actionManager run(GameObject target,skAction action){
		actionManager ret=target.AddComponent<actionManager>();
		ret.action=action;
		return ret;
	}
}
/// <summary>
/// The base action finishes on its first update. Its duration stays 0 unless a subclass sets it,
/// and sequences and groups schedule their children by that value.
/// </summary>
public class skAction {
	public bool isDone{get;protected set;}
	public float duration{get;protected set;}
	public virtual void startWithTarget(GameObject target){
		isDone=false;
	}
	public virtual void update(GameObject target,float time){
		isDone=true;
	}

}
public class skCallfunc:skAction{
	public delegate void callback();
	callback func;
	/// <summary>
	/// Runs the callback on the first update and finishes at once, so in a sequence it fires as
	/// soon as the action before it ends.
	/// </summary>
	public override void update(GameObject target,float time){
		func();
		isDone=true;
	}
	public static skCallfunc create(callback func){
		skCallfunc ret=new skCallfunc();
		ret.func=func;
		return ret;
	}
}
public class skTint:skAction{
	Color toColor;
	public override void update(GameObject target,float time){
		target.GetComponent<UnityEngine.UI.Image>().color=toColor;
		isDone=true;
	}
	public static skTint create(Color color){
		skTint ret=new skTint();
		ret.toColor=color;
		return ret;
	}
}
public class skActionInterval:skAction{
	public enum EaseType{linear,backOut,expoEaseOut}
	EaseType mytype{get;set;}
	public skActionInterval setEasing(EaseType type){
		mytype=type;
		return this;
	}
	/// <summary>
	/// Maps normalized progress (time/duration) to eased progress. An unset easing is linear,
	/// because that is the enum's default value.
	/// </summary>
	protected float tweenfunc(float time) {
		if (mytype == EaseType.linear) return time;
		if (mytype == EaseType.backOut) {
			//time==1, return 1
			float s=1.70158f;
			// After shifting to t-1, backOut gives 0 at t=0 and 1 at t=1. It overshoots in
			// between, e.g. t=0.8 gives about 1.046.
			time--;
			return time*time*((s+1)*time+s)+1;
		}

		// Any other easing is expoEaseOut, 1-2^(-10t), so t=0.5 gives about 0.969. The check
		// returns exactly 1 at t=1, where the formula would give 1-1/1024.
		return (Mathf.Abs(time-1)<Mathf.Epsilon)?1:1-Mathf.Pow(2,-10*time);
	}

}
public class skDelay:skActionInterval{
	public static skDelay wait(float delay){
		skDelay ret=new skDelay();
		ret.duration=delay;
		return ret;
	}
	public override void update(GameObject target,float time){
		if(time>=duration){
			isDone=true;
		}
	}
}
/// <summary>
/// Moves relative to the current position. moved holds the displacement already applied, so each
/// frame adds only the difference and other changes to the position are kept.
/// </summary>
public class skMove:skActionInterval{
	Vector3 delta;
	Vector3 moved;
	public override void startWithTarget(GameObject target){
		base.startWithTarget(target);
		moved=Vector3.zero;
	}
	public static skMove by(float duration,Vector3 delta){
		skMove ret=new skMove();
		ret.duration=duration;
		ret.delta=delta;
		return ret;
	}
	public override void update(GameObject target,float time){
		if(time>=duration){
			// The last frame adds whatever remains, so the total always equals delta. For example,
			// delta (100,0) with linear easing adds 50 at half time and 50 here, and a duration of
			// 0 applies all of it on the first update.
			target.transform.localPosition+=delta-moved;
			moved=delta;
			isDone=true;
		}
		else{
			Vector3 ret=delta*tweenfunc(time/duration);
			target.transform.localPosition+=ret-moved;
			moved=ret;
		}
	}
}

/// <summary>
/// Unlike skMove, this sets the scale absolutely between from and to and never reads the current
/// scale.
/// </summary>
public class skScale:skActionInterval{
	Vector3 fromScale,toScale;
	public override void update(GameObject target,float time){
		if(time>=duration){
			target.transform.localScale=toScale;
			isDone=true;
		}
		else{
			target.transform.localScale=(toScale-fromScale)*tweenfunc(time/duration)+fromScale;
		}
	}
	public static skScale to(float duration,float from,float toScale){
		return to(duration,Vector3.one*from,Vector3.one*toScale);
	}
	public static skScale to(float duration,Vector3 from,Vector3 toScale){
		skScale ret=new skScale();
		ret.duration=duration;
		ret.fromScale=from;
		ret.toScale=toScale;
		return ret;
	}
}
public class skRotate:skActionInterval{
	float degree,moved;
	public override void startWithTarget(GameObject target){
		base.startWithTarget(target);
		moved=0;
	}
	public override void update(GameObject target,float time){
		if(time>=duration){
			// Rotates relative to the current angle about z only, reading the angle back from
			// eulerAngles; x and y are set to 0.
			target.transform.localRotation=Quaternion.Euler(0,0,target.transform.localRotation.eulerAngles.z+degree-moved);
			moved=degree;
			isDone=true;
		}
		else{
			float d=degree*tweenfunc(time/duration);
			target.transform.localRotation=Quaternion.Euler(0,0,target.transform.localRotation.eulerAngles.z+d-moved);
			moved=d;
		}
	}
	public static skRotate by(float duration,float degree){
		var ret=new skRotate();
		ret.duration=duration;
		ret.degree=degree;
		return ret;
	}
}
public class skFade:skActionInterval{
	float fromAlpha,toAlpha;
	public override void update(GameObject target,float time){
		var my=target.GetComponent<UnityEngine.UI.Image>();
		var color=my.color;
		if(time>=duration){
			color.a=toAlpha;
			my.color=color;
			isDone=true;
		}
		else{
			color.a=(toAlpha-fromAlpha)*tweenfunc(time/duration)+fromAlpha;
			my.color=color;
		}
	}
	public static skFade to(float duration,float from,float to){
		skFade ret=new skFade();
		ret.duration=duration;
		ret.fromAlpha=from;
		ret.toAlpha=to;
		return ret;
	}
}
public class skSequence:skAction{//too lazy, could be better
	skAction[] actions;
	/// <summary>
	/// startTime[i] is the sum of the durations before child i. cact is the first unfinished child,
	/// so finished children are not updated again.
	/// </summary>
	float[] startTime;
	int cact,total;
	public override void startWithTarget(GameObject target){
		base.startWithTarget(target);
		cact=0;
		foreach(var action in actions){
			action.startWithTarget(target);
		}
	}
	public override void update(GameObject target,float time){
		for(int i=cact;i<total;i++){
			// Each child gets the time since its own start, and the loop moves on in the same
			// frame. For example, with a 0.25 delay followed by a callback, time 0.3 finishes the
			// delay and runs the callback with 0.05.
			actions[i].update(target,time-startTime[i]);
			if(!actions[i].isDone){
				cact=i;
				return;
			}
		}
		isDone=true;
	}
	public static skSequence create(params skAction[] actions){
		skSequence ret=new skSequence();
		ret.actions=actions;
		ret.calculateTime();
		return ret;
	}
	/// <summary>
	/// Needs at least one action, and the children's durations must already be set, since they
	/// alone fix the schedule.
	/// </summary>
	void calculateTime(){
		total=actions.Length;
		startTime=new float[total];
		startTime[0]=0;
		for(int i=1;i<total;i++){
			startTime[i]=startTime[i-1]+actions[i-1].duration;
		}
		duration=startTime[total-1]+actions[total-1].duration;
	}
}
public class skGroup:skAction{//too lazy, could be better
	skAction[] actions;
	public override void startWithTarget(GameObject target){
		base.startWithTarget(target);
		foreach(var action in actions){
			action.startWithTarget(target);
		}
	}
	/// <summary>
	/// Every unfinished child gets the same time, and the group is done only when all of them are.
	/// </summary>
	public override void update(GameObject target,float time){
		isDone=true;
		foreach(var action in actions){
			if(!action.isDone){
				action.update(target,time);
				if(!action.isDone) isDone=false;
			}
		}
	}
	public static skGroup create(params skAction[] actions){
		skGroup ret=new skGroup();
		ret.actions=actions;
		ret.calculateTime();
		return ret;
	}
	void calculateTime(){
		foreach(var action in actions){
			duration=Mathf.Max(duration,action.duration);
		}
	}
}
public class skRepeatForever:skAction{
	skAction action;
	float looptime=0;
	float elasped=0;
	//assume the action have no EaseType
	public override void update(GameObject target,float time){
		float dt=time-elasped;
		elasped=time;
		looptime+=dt;
		action.update(target,looptime);
		if(action.isDone){
			action.startWithTarget(target);
			// Wraps looptime into the child's duration, e.g. duration 1 and looptime 2.3 leave
			// 0.3. isDone is never set, so the manager keeps this running.
			looptime-=action.duration*Mathf.FloorToInt(looptime/action.duration);
			//the time is larger than action.duration, used again to prevent frame skipping
			action.update(target,0);
			action.update(target,looptime);
		}
	}
	public static skRepeatForever create(skAction action){
		skRepeatForever ret=new skRepeatForever();
		ret.action=action;
		return ret;
	}
	/// <summary>
	/// Pulses from the current scale to 1.25 times it and back, half a second each way, using the
	/// scale read when this is called.
	/// </summary>
	public static skRepeatForever getScaling(Transform obj){
		return create(skSequence.create(new skAction[]{
			skScale.to(0.5f,obj.localScale,obj.localScale*1.25f),
			skScale.to(0.5f,obj.localScale*1.25f,obj.localScale),
		}));
	}
}
