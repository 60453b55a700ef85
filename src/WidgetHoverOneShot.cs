using System.Collections.Generic;
using Gnog;
using UnityEngine;

/// <summary>
/// Plays hoverClip once, from its start, on the widget's Animation each time the cursor starts
/// hovering the widget (EvtHoverWidget carries the hovered widgets). The clip may be swapped at
/// any time.
/// </summary>
public class WidgetHoverOneShot : MonoBehaviour
{
	public AnimationClip hoverClip;
	[SerializeField]
	private Animation animationComponent;

	private Widget widget;

	void MsgHoverWidget(List<Widget> widgets)
	{
		if (null == hoverClip || null == animationComponent || !widgets.Contains(widget))
		{
			return;
		}
		if (null == animationComponent[hoverClip.name])
		{
			animationComponent.AddClip(hoverClip, hoverClip.name);
		}
		animationComponent.Stop(hoverClip.name);
		animationComponent.Blend(hoverClip.name, 1f, 0f);
	}

	void Awake()
	{
		widget = Utility.GetComponentOnSelf<Widget>(this, true);
		if (null == animationComponent)
		{
			animationComponent = Utility.GetComponentOnSelf<Animation>(this, true);
		}
		Utility.AddSendMessageComponent(gameObject, Events.EvtHoverWidget);
	}
}
