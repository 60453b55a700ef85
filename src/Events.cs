/// <summary>
/// The game's events. EventManager.Push takes an event by its name (ToString()); a
/// SendMessageOnEvent turns EvtX into the message MsgX on its GameObject.
/// </summary>
public enum Events
{
	EvtCarouselStartsRotating,
	EvtCarouselStopsRotating,
	EvtChangeLanguage,
	EvtControlsDisabled,
	EvtControlsEnabled,
	EvtCursorDestroyed,
	EvtCursorSpawned,
	EvtGnogArrivesBack,
	EvtGnogArrivesFace,
	EvtGnogLevelActivated,
	EvtGnogLevelStarts,
	EvtGnogStartFlip,
	EvtGnogStopFlip,
	EvtGrabbedWidget,
	EvtHoverWidget,
	EvtLevelReachedEndState,
	EvtPause,
	EvtPlaySoundFromAnimation,
	EvtReleasedWidget,
	EvtSetControllerVibration,
	EvtUnhoverWidget,
	EvtUnpause,
	EvtVrDisabled,
	EvtVrEnabled
}
