using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The bedroom, boat, candy and fireplace puzzles.
public class Levels1Tests : EngineTest
{
	// Stands for the scene objects that answer the levels' messages.
	public class Inbox : MonoBehaviour
	{
		public List<string> got = new List<string>();
		void MsgStartFadeIn() { got.Add("fadeIn"); }
		void MsgFinishedStorm() { got.Add("storm"); }
		void MsgControlsDisabled() { got.Add("off"); }
		void MsgControlsEnabled() { got.Add("on"); }
	}

	static T Add<T>(string name) where T : Component
	{
		return new GameObject(name).AddComponent<T>();
	}

	static void Set(Object target, params object[] fields)
	{
		for (int i = 0; i < fields.Length; i += 2)
			EngineHost.SetField(target, (string)fields[i], fields[i + 1]);
	}

	// A SendMessageOnEvent as a scene places it.
	static void Relay(GameObject go, params Events[] evts)
	{
		foreach (Events e in evts)
		{
			SendMessageOnEvent r = go.AddComponent<SendMessageOnEvent>();
			r.evt = e;
			r.message = SendMessageOnEvent.MessageFor(e);
		}
	}

	static Inbox Listener(params Events[] evts)
	{
		Inbox inbox = Add<Inbox>("listener");
		Relay(inbox.gameObject, evts);
		return inbox;
	}

	static void Push(Events e, object arg = null)
	{
		EventManager.Push(e.ToString(), null == arg ? null : new object[] { arg });
	}

	static AudioClip Clip(string name, float seconds = 1f)
	{
		return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);
	}

	static Interpolator Interp(float value = 0f)
	{
		Interpolator i = Add<Interpolator>("interp");
		i.Value = value;
		return i;
	}

	static List<string> Shots(AudioSource src)
	{
		return src.OneShots.ConvertAll(s => s.clip.name);
	}

	[Fact]
	public void LevelEndFadesTheVoiceOutAndHandsItOff()
	{
		AudioSource voice = null;
		Bedroom bedroom = null;
		Inbox inbox = null;
		EngineHost.Build(() =>
		{
			voice = Add<AudioSource>("voice");
			Interpolator level = voice.gameObject.AddComponent<Interpolator>();
			level.Value = 1f;
			voice.gameObject.AddComponent<DriveAudioVolumeWithInterpolator>().interpolator = level;
			bedroom = Add<Bedroom>("bedroom");
			Set(bedroom, "srcGnogVoice", voice, "fadeOutTime", 3f, "fadeLerp", 0.1f);
			Relay(bedroom.gameObject, Events.EvtLevelReachedEndState);
			inbox = Listener(Events.EvtControlsDisabled);
		});
		EngineHost.RunFrame();
		bedroom.enabled = false;
		Push(Events.EvtLevelReachedEndState);
		EngineHost.RunFrames(3);
		Assert.Empty(inbox.got);

		bedroom.enabled = true;
		Push(Events.EvtLevelReachedEndState);
		Assert.Equal(new[] { "off" }, inbox.got);
		EngineHost.RunFrames(12);
		Assert.Null(voice.GetComponent<DriveAudioVolumeWithInterpolator>());
		Assert.InRange(voice.volume, 0.1f, 0.6f);
		Assert.Null(voice.transform.parent);
		EngineHost.RunSeconds(3f);
		Assert.True(voice == null);
	}

	[Fact]
	public void CarpetRaisesAndLowersAndTheStickTurnsTheLampBackToAWholeTurn()
	{
		GameObject handle = null;
		Interpolator carpet = null, lamp = null;
		Collider raised = null, lowered = null, lampCol = null;
		EngineHost.Build(() =>
		{
			handle = new GameObject("handle");
			carpet = Interp();
			lamp = Interp(2.7f);
			raised = Add<BoxCollider>("raised");
			lowered = Add<BoxCollider>("lowered");
			lampCol = Add<BoxCollider>("lampCol");
			BedroomCarpet c = Add<BedroomCarpet>("carpet");
			Set(c, "affordanceObject", handle, "carpetInterpolator", carpet, "raisedCollider", raised,
				"lowerdCollider", lowered, "lampCollider", lampCol, "lampInterpolator", lamp);
			Relay(c.gameObject, Events.EvtGrabbedWidget, Events.EvtReleasedWidget);
		});
		EngineHost.RunFrame();
		Assert.False(raised.enabled);
		carpet.Value = 0.95f;
		EngineHost.RunFrame();
		Assert.True(raised.enabled);
		Assert.False(lowered.enabled || lampCol.enabled);
		carpet.Value = 0.05f;
		EngineHost.RunFrame();
		Assert.True(lowered.enabled && lampCol.enabled && !raised.enabled);

		Push(Events.EvtGrabbedWidget, handle);
		InControl.InputManager.ActiveDevice.LeftStickY.SetValue(0.5f);
		EngineHost.RunSeconds(2f);
		Assert.Equal(3f, lamp.Value);
		// Once per lowering.
		lamp.Value = 5.3f;
		EngineHost.RunSeconds(1f);
		Assert.Equal(5.3f, lamp.Value);
	}

	[Fact]
	public void FlipPlaysTheGhostWithControlsOffThenRemovesItAndBlendsTheDesk()
	{
		Animation ghostAnim = null, deskAnim = null;
		BedroomGhost ghost = null;
		Inbox inbox = null;
		EngineHost.Build(() =>
		{
			ghostAnim = Add<Animation>("ghostAnim");
			ghostAnim.playAutomatically = false;
			ghostAnim.clip = AnimationClip.Create("boo", 1f, WrapMode.Once);
			ghost = Add<BedroomGhost>("ghost");
			Set(ghost, "ghostAnimation", ghostAnim);
			Relay(ghost.gameObject, Events.EvtGnogStartFlip);
			deskAnim = Add<Animation>("deskAnim");
			deskAnim.AddClip(AnimationClip.Create("drawer", 2f), "drawer");
			BedroomDesk desk = Add<BedroomDesk>("desk");
			Set(desk, "animationComponent", deskAnim, "animClip", deskAnim["drawer"].clip);
			Relay(desk.gameObject, Events.EvtGnogStartFlip);
			inbox = Listener(Events.EvtControlsDisabled, Events.EvtControlsEnabled);
		});
		EngineHost.RunFrame();
		Assert.False(ghostAnim.enabled);
		Push(Events.EvtGnogStartFlip, new FlipFacingInfo(null, true));
		Assert.Equal(1f, deskAnim["drawer"].weight);
		Assert.True(deskAnim.IsPlaying("drawer"));
		EngineHost.RunSeconds(0.5f);
		Assert.Equal(new[] { "off" }, inbox.got);
		Assert.False(ghostAnim.isPlaying);
		EngineHost.RunSeconds(0.5f);
		Assert.True(ghostAnim.isPlaying);
		EngineHost.RunSeconds(1.1f);
		Assert.Equal(new[] { "off", "on" }, inbox.got);
		Assert.True(ghost == null && ghostAnim == null);
	}

	[Fact]
	public void ClickingTheNoseScalesItUpWhileHeldAndTweensItBackAfterRelease()
	{
		BedroomNose nose = null;
		EngineHost.Build(() =>
		{
			Camera cam = Add<Camera>("cam");
			nose = Add<BedroomNose>("nose");
			nose.transform.position = new Vector3(0f, 0f, 5f);
			nose.gameObject.AddComponent<SphereCollider>();
			nose.gameObject.AddComponent<AudioSource>();
			nose.gnahCam = cam;
			nose.noseClickMask = 1;
			nose.sndGnahSniffIn = Clip("in");
			nose.sndGnahSniffOut = Clip("out");
		});
		EngineHost.SetMouse(new Vector3(640f, 360f, 0f));
		EngineHost.SetMouseButton(0, true);
		EngineHost.RunFrames(10);
		Assert.Equal(1.5f, nose.transform.localScale.x, 3);
		Assert.False(InputMutex.Any);
		Assert.Equal(new[] { "in" }, Shots(nose.GetComponent<AudioSource>()));

		EngineHost.SetMouseButton(0, false);
		EngineHost.RunFrames(2);
		Assert.True(InputMutex.Any);
		Assert.Equal(new[] { "in", "out" }, Shots(nose.GetComponent<AudioSource>()));
		EngineHost.RunSeconds(1f);
		Assert.Equal(Vector3.one, nose.transform.localScale);
	}
}
