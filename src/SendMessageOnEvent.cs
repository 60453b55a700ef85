using UnityEngine;

/// <summary>
/// Listens for one game event and, while enabled, sends its message to this GameObject when the
/// event is pushed. Added by Gnog.Utility.AddSendMessageComponent or placed in a scene.
/// </summary>
public class SendMessageOnEvent : MonoBehaviour
{
	public Events evt;
	// The message sent, normally "Msg" and the event's name less "Evt" (EvtPause sends MsgPause).
	public string message;

	internal string EventName
	{
		get { return evt.ToString(); }
	}

	public static string MessageFor(Events e)
	{
		return "Msg" + e.ToString().Substring("Evt".Length);
	}

	/// <summary>
	/// Sends the message with the event's payload: none, a value, or a value and its
	/// SendMessageOptions.
	/// </summary>
	internal void Deliver(object[] args)
	{
		if (null == args || 0 == args.Length)
			gameObject.SendMessage(message);
		else if (1 < args.Length && args[1] is SendMessageOptions)
			gameObject.SendMessage(message, args[0], (SendMessageOptions)args[1]);
		else
			gameObject.SendMessage(message, args[0]);
	}

	void OnEnable()
	{
		EventManager.Register(this);
	}

	void OnDisable()
	{
		EventManager.Unregister(this);
	}

	void OnDestroy()
	{
		EventManager.Unregister(this);
	}
}
