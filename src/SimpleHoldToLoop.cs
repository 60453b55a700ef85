using Gnog;
using UnityEngine;

/// <summary>
/// A widget that loops loopClip on its Animation for as long as the player holds it; IsHeld tells
/// others whether it is held.
/// </summary>
public class SimpleHoldToLoop : MonoBehaviour
{
	public Widget widget;
	public AnimationClip loopClip;

	private Animation animationComponent;

	public bool IsHeld { get; private set; }

	void MsgGrabbedWidget(GameObject obj)
	{
		if (obj != widget.colliderObject)
		{
			return;
		}
		IsHeld = true;
		if (null != animationComponent && null != loopClip)
		{
			if (null == animationComponent[loopClip.name])
			{
				animationComponent.AddClip(loopClip, loopClip.name);
			}
			animationComponent[loopClip.name].wrapMode = WrapMode.Loop;
			animationComponent.Play(loopClip.name);
		}
	}

	void MsgReleasedWidget()
	{
		if (!IsHeld)
		{
			return;
		}
		IsHeld = false;
		if (null != animationComponent && null != loopClip)
		{
			animationComponent.Stop(loopClip.name);
		}
	}

	void Awake()
	{
		if (null == widget)
		{
			widget = Utility.GetComponentOnSelf<Widget>(this, true);
		}
		animationComponent = GetComponent<Animation>();
		Utility.AddSendMessageComponent(gameObject, Events.EvtGrabbedWidget);
		Utility.AddSendMessageComponent(gameObject, Events.EvtReleasedWidget);
	}
}
