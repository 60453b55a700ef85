/*
 * Switches a particle system's emission rate between rateWhileHeld and rateWhileIdle as its widget
 * is grabbed and released. Start applies the idle rate and registers for the grab and release
 * events, which the Msg handlers receive.
 */
using UnityEngine;

public class ActorEmitParticlesWhileHeld : ActorBase
{
	public ParticleSystem particleSys;
	public float rateWhileHeld = 10f;
	public float rateWhileIdle;
	
	bool grabbed = false;

    void MsgGrabbedWidget(GameObject obj)
    {
        // Only a grab of this widget's own collider starts the held rate.
        if (obj == widget.colliderObject)
        {
            Grab();
        }
    }

    void MsgReleasedWidget()
    {
        if (grabbed)
        {
            Release();
        }
    }
	
	void Grab()
	{
		grabbed = true;
		var em = particleSys.emission;
    	em.rateOverTime = rateWhileHeld;
	}
	
	void Release()
	{
		grabbed = false;
		var em = particleSys.emission;
    	em.rateOverTime = rateWhileIdle;
	}

    void Start()
    {
	    if (null == widget)
	    {
		    widget = Gnog.Utility.GetComponentOnSelf<Widget>(this,true);
	    }

	    var em = particleSys.emission;
    	em.rateOverTime = rateWhileIdle;
		
        Gnog.Utility.AddSendMessageComponent(gameObject,Events.EvtGrabbedWidget);
        Gnog.Utility.AddSendMessageComponent(gameObject,Events.EvtReleasedWidget);
    }
}
