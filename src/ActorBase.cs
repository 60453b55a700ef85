/*
 * Shares a widget reference that subclasses fill, when it is unset, from their own GameObject.
 */
using UnityEngine;

public class ActorBase : MonoBehaviour {

    public Widget widget;

    protected void GetWidget()
    {
        if (null == widget)
        {
            widget = Gnog.Utility.GetComponentOnSelf<Widget>(this,true);
        }
    }
}
