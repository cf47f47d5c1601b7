/*
 * Plays the sounds clip named soundName on this object's AudioSource; if several share that name,
 * the last wins.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(AudioSource))]
public class SoundEffects : MonoBehaviour
{
	public AudioClip[] sounds;
	
	public virtual void  PlaySoundString ( string soundName  ){
		foreach(AudioClip sound in sounds){
			if(sound.name == soundName){
				GetComponent<AudioSource>().clip = sound;
				GetComponent<AudioSource>().Play();
			}
		}
	}
}
