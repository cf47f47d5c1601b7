// Stand-in for the engine (Unity), written for this project: not the real engine.
namespace UnityEngine
{
	/// <summary>No sound is made: a clip plays for its length of game time.</summary>
	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		bool playing;
		double startTime;

		public bool isPlaying { get { return playing && clip != null && Time.clock - startTime < clip.length; } }

		public void  Play (){
			playing = clip != null;
			startTime = Time.clock;
		}

		public void  Stop (){
			playing = false;
		}
	}
}
