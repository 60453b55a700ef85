using Gnog;
using UnityEngine;

/// <summary>
/// A mouth the player opens by holding its widget: while held, the interpolator (0 shut, 1 open)
/// rises toward 1; once it gets there the mouth is Opened, and stays so. Letting go earlier leaves
/// the interpolator where it is, for the owner to close.
/// </summary>
public class SimpleMouth : WidgetControlBase
{
	public Widget widget;
	[SerializeField]
	private float openLerp = 0.05f;

	private bool held;

	public bool Opened { get; private set; }

	void MsgGrabbedWidget(GameObject obj)
	{
		if (obj == widget.colliderObject)
		{
			held = true;
		}
	}

	void MsgReleasedWidget()
	{
		held = false;
	}

	void Awake()
	{
		if (null == widget)
		{
			widget = Utility.GetComponentOnSelf<Widget>(this, true);
		}
		if (null == interpolator)
		{
			interpolator = gameObject.AddComponent<Interpolator>();
			interpolator.description = "Mouth opening";
		}
		Utility.AddSendMessageComponent(gameObject, Events.EvtGrabbedWidget);
		Utility.AddSendMessageComponent(gameObject, Events.EvtReleasedWidget);
	}

	void Update()
	{
		if (held && !Opened)
		{
			interpolator.GoTo(new SmoothingData(1f, openLerp), Smoothing.LowPass);
		}
		if (1f == interpolator.Value)
		{
			Opened = true;
		}
	}
}
