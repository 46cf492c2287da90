// Stand-in for Unity's AudioSource and AudioClip (UnityEngine), written for this game's scripts: it records, there is no sound.
namespace UnityEngine
{
	// A placeholder clip (the sounds are not in the project) lasts one second.
	public class AudioClip : Object
	{
		/// <summary>
		/// Unity gives the clip's real duration in seconds.
		/// </summary>
		public float length { get { return 1; } }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		bool playing;
		float started;

		public void Play()
		{
			playing = true;
			started = Time.time;
		}

		public void Stop() { playing = false; }

		public bool isPlaying { get { return playing && (loop || clip != null && Time.time < started + clip.length); } }
	}
}
