/*
 * Plays a looping motor whir on a clone of a given object, whose AudioSource volume rises by 0.01
 * per Update call and is full after 100 calls. It is a plain class, so its owner must call Update
 * each frame and Stop once; Stop plays the spin-down through the passed main source and destroys
 * the clone.
 */
using UnityEngine;

class MotorWhir
{
   GameObject obj;
   AudioSource src;
   AudioSource mainAudioSrc;
   AudioClip spinDown;

   float currentLevel = 0.0f;
   float ramp = 0.01f;

   public MotorWhir( GameObject o, AudioClip whir, float whirPitch, AudioClip
                     down, AudioSource m)
   {
      obj = GameObject.Instantiate( o, Vector3.zero, Quaternion.identity);

      mainAudioSrc = m;
      spinDown = down;

      src = obj.GetComponent<AudioSource>();

      src.clip = whir;
      src.loop = true;
      src.pitch = whirPitch;
      src.volume = 0.0f;
      src.Play();
   }

   public void Update()
   {
      if( 1.0f > currentLevel )
      {
         currentLevel = Mathf.Min( currentLevel+ramp, 1.0f );
         src.volume = currentLevel;
      }
   }

   public void Stop()
   {
      src.Stop();
      mainAudioSrc.PlayOneShot( spinDown );
      GameObject.Destroy( obj );
   }

}
