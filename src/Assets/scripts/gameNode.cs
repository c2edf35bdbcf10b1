using UnityEngine;
using UnityEngine.UI;

// simple tbl that convey the message btw processing and top layer UI
public class gameNode : MonoBehaviour
{
    // all var and func conveyed by upper layer or to be override should be declared public
    public GameObject empty;
    
    protected Transform parent = null;

    public Image lightNode;
    public bool allowAction = true;
    public virtual void newgame()   // call on boot game
    {
        // Destroys the previous game's container and everything under it before a new one is made.
        if (parent)
        {
            Destroy(parent.gameObject);
        }
        allowAction = true;
        this.parent = Instantiate(empty, this.transform, false).transform;
        // Keeps lightNode drawn above the new container.
        lightNode.transform.SetAsLastSibling();
    }

    protected void onNoMove()
    {
        // Input is blocked at once; the game-over event fires only after a 0.3s delay.
        allowAction = false;
        actionManager.run(this.gameObject, skSequence.create(new skAction[] {
            skDelay.wait(0.3f),
            skCallfunc.create(()=> {
                utEvent.dispatchEvent(macros.bevent_gover);
            })
        }));
    }


    public virtual void stepback()
    {
        print("undoAct");
    }

    public virtual void replay()
    {
        print("redoAct");
    }

    public virtual bool showtip() // call from button UI
    {
        print("hintAct");
        return true;
    }
    public virtual int tipcost()
    {
        return 1;
    }

    /// <summary>
    /// Touches are refused after onNoMove until newgame resets allowAction.
    /// </summary>
    public virtual bool onTouch() {
        return allowAction;
    }
    public virtual void onDrag() { }
    public virtual void onEnd() { }
    public virtual void onCancel() { }
}
