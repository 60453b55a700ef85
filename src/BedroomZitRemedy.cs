/*
 * Reacts to zit-click messages from the zits. Each click plays the next zit sound and advances a
 * tap counter. A tap fires that many shooting stars, and reaching zitsBeforeStorm starts a timed
 * meteor storm instead. The first storm lasts as long as the climax sound, shakes gnahObj, and
 * sends MsgFinishedStorm once after timeToSignalEnd. In Awake the stars are reparented under this
 * object and their positions are stored as a closed loop of line segments.
 */
using UnityEngine;

public class BedroomZitRemedy : MonoBehaviour
{
	public GameObject gnahObj;
	public GameObject[] stars;
	private Vector3[] points;
	private bool[] activeStars;
	private GlLine[] glLines;
	
	private LineRenderer lineRenderer;
	public Material lrMaterial;
	public Color lrColour1;
	public Color lrColour2;
	public float lrWidth1;
	public float lrWidth2;
	public float lrAnimTime = 0.5f;
	public AnimationCurve lrAnimCurve;
	
	public GameObject[] zits;
	public AudioClip[] zitSounds;
	public GameObject constellations;

	public GameObject shootingStarTemplate;
	public float minForce;
	public float maxForce;

	public int zitsBeforeStorm = 8;

	public float stormShakeMag = 0.1f;
	public iTween.EaseType stormShakeEase;
	public AudioClip sndClimax;
	public AudioClip sndDenyClickZit;
	public float timeToSignalEnd = 3f;

	private int numTotal;
	private int currZitSound;
	private int currZitTap;
	private bool animatingStorm;
	private bool playedClimaxOnce;
	private bool signaledOnce;

/////////////////////////
//  MESSAGES
/////////////////////////
	void MsgDenyClickZit()
	{
		GetComponent<AudioSource>().PlayOneShot(sndDenyClickZit);
	}
	
	void MsgClickZit()
	{
		// The index is advanced before playing, so with 3 sounds the clicks play indices 1, 2, 0,
		// 1 and so on.
		currZitSound = (currZitSound + 1) % zitSounds.Length;
		GetComponent<AudioSource>().PlayOneShot(zitSounds[currZitSound]);

		// Clicks during a storm still play a sound but do not change the tap count.
		if (!animatingStorm)
		{
			// For example, with zitsBeforeStorm 3 and 10 sounds, taps 1 and 2 fire one and two
			// stars, and tap 3 starts the storm and resets the count to 0.
			currZitTap = (currZitTap + 1) % zitSounds.Length;
			if (zitsBeforeStorm == currZitTap)
			{
				StartCoroutine(FireMeteorStorm());
				currZitTap = 0;
			}
			else if (!animatingStorm)
			{
				for (int i = 0; i < currZitTap; i++)
					FireShootingStar();
			}
		}
	}
	
		
	
/////////////////////////
//  INTERNAL METHODS
/////////////////////////
	void SetupPointList()
	{
		numTotal = stars.Length;
		points = new Vector3[numTotal];
		activeStars = new bool[numTotal];
		for (int i = 0; i < numTotal; i++)
		{
			points[i] = stars[i].transform.position;
			activeStars[i] = true;
		}


		glLines = new GlLine[numTotal];

		GlLine temp;
		for (int i = 0; i < (numTotal - 1); i++)
		{
			temp = new GlLine();
			temp.P0 = points[i];
			temp.P1 = points[i+1];
			temp.clr = Color.white;

			glLines[i] = temp;
		}
		// A closing segment joins the last star back to the first, so 4 stars give segments 0-1,
		// 1-2, 2-3 and 3-0. This needs at least one star.
		temp = new GlLine();
		temp.P0 = points[numTotal-1];
		temp.P1 = points[0];
		temp.clr = Color.white;
		glLines[numTotal-1] = temp;
	}

	// direction: 0 for random, 1 for unflipped, 2 for flipped
	void FireShootingStar(int direction = 0)
	{
		GameObject shootingstar;
		
		shootingstar = Instantiate(shootingStarTemplate) as GameObject;
		shootingstar.SetActive(true);

		

		// The impulse is random between minForce and maxForce, along +x before any flip.
		Vector3 forcevec = new Vector3(minForce + Random.value * (maxForce - minForce), 0f, 0f);
		switch(direction)
		{
		case 0:
		{
			if (0.5f > Random.value)	// flip if necessary
			{
				// Flipping mirrors the spawn position across x = 0 and reverses the force, so the
				// star crosses the other way.
				Vector3 newpos = shootingstar.transform.position;
				newpos.x = -newpos.x;
				shootingstar.transform.position = newpos;
				forcevec = new Vector3(-forcevec.x, forcevec.y, forcevec.z);
			}

			break;
		}
		case 1:
			break;
		
		case 2:
		{
			Vector3 newpos = shootingstar.transform.position;
			newpos.x = -newpos.x;
			shootingstar.transform.position = newpos;
			forcevec = new Vector3(-forcevec.x, forcevec.y, forcevec.z);
			break;
		}
		}

		// initial pos randomization
		shootingstar.transform.position += 1f * Random.onUnitSphere;
		// The spawn point is offset up to 1 unit in a random direction and then dropped up to 20
		// units.
		shootingstar.transform.position += 20f * Random.value * Vector3.down;

		// shooting star forceology
		shootingstar.GetComponent<Rigidbody>().AddForce(forcevec, ForceMode.Impulse);
		
		// Each star is destroyed 5 s after it spawns.
		Destroy(shootingstar, 5f);
	}
	
	System.Collections.IEnumerator FireMeteorStorm()
	{
		animatingStorm = true;
		float startTime = Time.time;
		float lastMeteor = Time.time;
		// One direction is chosen for the whole storm, so every meteor in it travels the same way.
		int dir = (0.5f > Random.value) ? 1 : 2;

		float stormTime = 5f;
		if (!playedClimaxOnce)
		{
			playedClimaxOnce = true;

			stormTime = sndClimax.length;
			GetComponent<AudioSource>().PlayOneShot(sndClimax);
			iTween.ShakePosition(gnahObj, iTween.Hash("x", stormShakeMag,
			                                        	"y", stormShakeMag,
			                                        	"time", stormTime,
			                                        	"easetype", stormShakeEase,
			                                        	"islocal", true));
		}

		while ((Time.time - startTime) < stormTime)
		{
			// At most one meteor per 0.15 s, checked once per frame; a 5 s storm fires about 33.
			if ((Time.time - lastMeteor) > 0.15f)
			{
				FireShootingStar(dir);
				lastMeteor = Time.time;
			}

			// signaledOnce is never reset, so MsgFinishedStorm is sent only once over all storms.
			// RequireReceiver makes Unity log an error if gnahObj has no handler.
			if (!signaledOnce && (Time.time - startTime) > timeToSignalEnd)
			{
				signaledOnce = true;
				gnahObj.SendMessage("MsgFinishedStorm", null, SendMessageOptions.RequireReceiver);
			}

			yield return null;
		}
		animatingStorm = false;
	}

	void Awake()
	{
		foreach(GameObject go in stars)
			go.transform.parent = transform;
			
		

		SetupPointList();
	}
}
