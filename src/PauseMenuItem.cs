using UnityEngine;
using Random=UnityEngine.Random;

/// <summary>
/// An item on a pause menu that can be selected!!
/// </summary>
public class PauseMenuItem : MonoBehaviour {
    /// <summary>
    /// types of items that are in all of the pause menus
    /// </summary>
    public enum Type {
        /// <summary>
        /// Unity serializes enum fields as their numbers, so renumbering an entry silently changes
        /// items already set up in scenes.
        /// </summary>
        Other = -1, // not a known type of item
        NewGame = 200,
        ContinueGame = 256,
        Resume = 0,
        LvlSelect = 1,
        Reset = 2,
        Settings = 4,
        DemoBuy = 8,
        DemoQuit = 16,
        Debug = 32,
        QuitGame = 64,
        Credits = 128,

        // Settings settings settings menu
        MusicVol    = 250,
        SfxVol      = 255,
        Resolution  = 260,
        ResolutionApply = 261,
        Fullscreen  = 263,
        Language    = 265,
        Accessibility = 270,
        ResetSettings = 275,
        SettingsBack = 280,

        // reset game confirm confirm confirm
        ConfirmYes = 300,
        ConfirmNo = 301
    }
    [SerializeField]
    private Type itemType;

    // supported animations for all items!!
    public const string ANIM_PARAM_INTRO_FINISHED   = "introFinished";
    public const string ANIM_PARAM_ON_PAGE          = "onThisPage";
    public const string ANIM_PARAM_ITEM_SELECTED    = "isSelected";
    public const string ANIM_PARAM_ITEM_FINISHED    = "isFinished";

    // animator component on item
    public Animator animComp;

    /// <summary>
    /// The page that will be turned to when this item is selected and enter is pressed
    /// </summary>
    public PauseMenuPage subsequentPage;

    /// <summary>
    /// The page that this Item is on, auto set by parent by this item's name
    /// </summary>
    [HideInInspector]
    public PauseMenuPage parentPage;

	/// <summary>
	/// Is this item available for pressing and interaction?
	/// </summary>
	public bool available = true;

    void Awake() {
        // get parent page auto
        parentPage = transform.parent.GetComponent<PauseMenuPage>();
    }

    // send messages to my components to enable selection
    public void Select() {
        if( null != parentPage ) {
            // The page is told first so it can track which item is current.
            parentPage.SetCurrentItem( this, false /*always backward*/ );
        }

        animComp.SetBool    ( ANIM_PARAM_ITEM_SELECTED  , true          );
        // DontRequireReceiver lets items with no MsgSelect handler, for example plain buttons,
        // ignore the message.
        gameObject.SendMessage( "MsgSelect", null, SendMessageOptions.DontRequireReceiver );
    }
    public void Deselect() {
        animComp.SetBool    ( ANIM_PARAM_ITEM_SELECTED  , false         );
        gameObject.SendMessage( "MsgDeselect", null, SendMessageOptions.DontRequireReceiver );
    }

    // am I selected?
    public bool IsSelected() {
        // Selection state lives only in the animator bool, so it mirrors the last Select or
        // Deselect call.
        return animComp.GetBool( ANIM_PARAM_ITEM_SELECTED );
    }

    /// <summary>
    /// Gets the type of the item from the built in enum Type; Other means some other custom item
    /// </summary>
    /// <returns>The item type.</returns>
    public Type GetItemType() {
        return itemType;
    }

    /// <summary>
    /// Called right after subsequent item's open animation, prepare for transition OFF the page
    /// </summary>
    public void Finish() {
        animComp.SetBool    ( ANIM_PARAM_ITEM_FINISHED  , true );
    }
}
