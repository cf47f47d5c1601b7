/*
 * Plays background music on the required AudioSource: menu music in the scene named main,
 * otherwise a randomly picked level track. Start and Update reread the AudioEnabled preference,
 * where 0 means on and any other value stops playback. Update calls PlayMusic again when the scene
 * changes or the source goes silent, so a new level track is picked when one ends. SetAudioPitch
 * lets a speed value raise volume and pitch.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(AudioSource))]
public class Jukebox : MonoBehaviour
{
	public AudioClip menuMusic;
	public AudioClip levelMusic;
	public AudioClip levelMusic2;
	public AudioClip musicToPlay;
	public string sceneName;
	public bool isMenuMusic = false;
	public bool isMain;
	public bool isLevel;
	public bool audioEnabled = true;
	public int audioPref;
	public int whichPlay;
	
	public virtual void  SetAudioPitch ( float speed  ){
		// Speed is scaled by 9, and only the part above 0.084 raises pitch, capped at 0.1. At
		// 0.013 this gives pitch about 0.933 and volume 0.604; at 0.03 the cap gives pitch 1.0 and
		// volume 0.74.
		var pitchOffset = speed * 9;
		if(pitchOffset < 0.084f){ pitchOffset = 0; }
		else{ pitchOffset = pitchOffset - 0.084f; }
		
		if(pitchOffset > 0.1f){ pitchOffset = 0.1f; }
		GetComponent<AudioSource>().volume = 0.5f + (speed * 8);
		GetComponent<AudioSource>().pitch = 0.90f + pitchOffset;
	}

	public virtual void  Awake (){
	}
	
	public virtual void  ToggleMusic (){
	}
	
	public virtual void  PlayMusic (){
		print(sceneName);
		if(sceneName=="main"){
		
			isMain = true;
			if(GetComponent<AudioSource>().isPlaying){
				GetComponent<AudioSource>().Stop();
			}
			GetComponent<AudioSource>().clip = menuMusic;
			GetComponent<AudioSource>().Play();
			isMenuMusic = true;
	
				
	    }else{
	    	
			GetComponent<AudioSource>().clip = this.musicToPlay;
		
			if(!GetComponent<AudioSource>().isPlaying){
				// Integer Random.Range excludes the upper bound, so whichPlay is 0 or 1 with equal
				// odds.
				whichPlay = Random.Range(0,2);
				if(whichPlay==0){
					this.musicToPlay = this.levelMusic;
				}else{
					this.musicToPlay = this.levelMusic2;
				}
				GetComponent<AudioSource>().clip = this.musicToPlay;
				GetComponent<AudioSource>().Play();
			}else if(GetComponent<AudioSource>().isPlaying && isMenuMusic){
				GetComponent<AudioSource>().Stop();
				GetComponent<AudioSource>().Play();
			}
		
			isMenuMusic=false;
		}
		
	}
	
	public virtual void  Start (){
		
		sceneName = Application.loadedLevelName;
		
		audioPref = PlayerPrefs.GetInt("AudioEnabled");
	          
	     if(audioPref == 0){
	          audioEnabled = true;
	    }else{
	          audioEnabled = false;
	          GetComponent<AudioSource>().Stop();
	    }
	    
	    print(audioPref);
	    print(audioEnabled);
	    
		if(audioEnabled){
			PlayMusic();
		}
	}
	
	public virtual void  Update (){
		
		audioPref = PlayerPrefs.GetInt("AudioEnabled");
          
	     if(audioPref == 0){
	          audioEnabled = true;
	    }else{
	          audioEnabled = false;
	          GetComponent<AudioSource>().Stop();
	    }
		
		if(sceneName!= Application.loadedLevelName && audioEnabled){
			sceneName = Application.loadedLevelName;
			PlayMusic();
		}
		sceneName = Application.loadedLevelName;
		if(!GetComponent<AudioSource>().isPlaying && audioEnabled){
			PlayMusic();
		}
		
		
	}
	
	public virtual void  Main (){
	}
}
