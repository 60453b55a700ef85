using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One page of a pause or title menu: the items directly under it, in order, and the one that is
/// current. While open, up and down choose an item and the action button presses it. pageAlpha
/// fades in over fadeTime while the page is open and out once it closes; the page's texts and
/// materials follow it (PauseMenuAnimateAlphaFromParent).
/// </summary>
public class PauseMenuPage : MonoBehaviour
{
	[Range(0.0f, 1.0f)]
	public float pageAlpha;
	[SerializeField]
	private float fadeTime = 0.25f;

	private List<PauseMenuItem> items = new List<PauseMenuItem>();
	private bool open;

	public PauseMenuItem CurrentItem { get; private set; }

	/// <summary>
	/// The item that is now selected; the one before it is deselected. forward tells which way the
	/// selection moved (an item selecting itself always says backward); either way it just moves.
	/// </summary>
	public void SetCurrentItem(PauseMenuItem item, bool forward)
	{
		if (null != CurrentItem && item != CurrentItem)
		{
			CurrentItem.Deselect();
		}
		CurrentItem = item;
	}

	/// <summary>
	/// Opens the page: its items are on the page again, unfinished, hear MsgArriveOnPage, and the
	/// first available one is selected.
	/// </summary>
	public void Open()
	{
		open = true;
		items.Clear();
		foreach (Transform child in transform)
		{
			PauseMenuItem item = child.GetComponent<PauseMenuItem>();
			if (item)
			{
				items.Add(item);
				item.animComp.SetBool(PauseMenuItem.ANIM_PARAM_ON_PAGE, true);
				item.animComp.SetBool(PauseMenuItem.ANIM_PARAM_ITEM_FINISHED, false);
				item.gameObject.SendMessage("MsgArriveOnPage", SendMessageOptions.DontRequireReceiver);
			}
		}
		CurrentItem = null;
		Step(true);
	}

	public void Close()
	{
		open = false;
		foreach (PauseMenuItem item in items)
		{
			item.animComp.SetBool(PauseMenuItem.ANIM_PARAM_ON_PAGE, false);
		}
		if (null != CurrentItem)
		{
			CurrentItem.Deselect();
		}
		CurrentItem = null;
	}

	/// <summary>
	/// Selects the next available item down the page (forward) or up it; at either end the selection
	/// stays.
	/// </summary>
	public void Step(bool forward)
	{
		int dir = forward ? 1 : -1;
		for (int i = items.IndexOf(CurrentItem) + dir; 0 <= i && i < items.Count; i += dir)
		{
			if (items[i].available)
			{
				items[i].Select();
				return;
			}
		}
	}

	/// <summary>
	/// The menu's input on this page: up and down step, and the action button (Return or the pad's)
	/// gives back the item it pressed, else null.
	/// </summary>
	public PauseMenuItem Navigate()
	{
		if (DigitalInputChecks.PressedUp())
		{
			Step(false);
		}
		else if (DigitalInputChecks.PressedDown())
		{
			Step(true);
		}
		else if (DigitalInputChecks.PressedActionButton())
		{
			return CurrentItem;
		}
		return null;
	}

	void Update()
	{
		pageAlpha = Mathf.MoveTowards(pageAlpha, open ? 1.0f : 0.0f, Time.deltaTime / fadeTime);
	}
}
