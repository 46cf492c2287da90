/*
 * Plays music from a stack whose top entry is the one played, and sound effects on a pool of
 * reused sources, all loaded from Resources/Sounds. Screens replace the stack with StartBGM;
 * popups push their music and pop it to resume the music beneath.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManagement : MonoBehaviour {

	private struct BGM {
		public string name;
		public bool loop;
		public float vol;
	}

	private List<BGM> bgmStack = new List<BGM>();
	private AudioSource bgmSource;
	private List<AudioSource> sfxSources = new List<AudioSource>();

	private static SoundManagement _instance;

	public static SoundManagement GetInstance(){
		if(_instance == null){
			_instance = GameObject.Find("_Interface").GetComponent<SoundManagement>();
		}
		return _instance;
	}

	// Starts the music of a new screen: the stack holds only it.
	public void StartBGM(string name, bool loop, float vol = 1f){
		bgmStack.Clear();
		PushBGM(name, loop, vol);
		// An empty name leaves the stack empty and silences the current music.
		if(string.IsNullOrEmpty(name)){
			StopAllBGM();
		}
	}

	public void PushBGM(string name, bool loop, float vol = 1f){
		if(string.IsNullOrEmpty(name)){
			return;
		}
		BGM bgm = new BGM();
		bgm.name = name;
		bgm.loop = loop;
		bgm.vol = vol;
		bgmStack.Add(bgm);
		PlayBGM();
	}

	public void PopBGM(){
		// The bottom entry, the screen's music, is never popped; with one entry or none this does
		// nothing.
		if(bgmStack.Count > 1){
			bgmStack.RemoveAt(bgmStack.Count-1);
			PlayBGM();
		}
	}

	public void StopAllBGM(){
		if(bgmSource != null){
			bgmSource.Stop();
			bgmSource.gameObject.SetActive(false);
		}
	}

	public void StartSFX(string name, bool loop = false, float vol = 1f){
		if(!OptionSetting.IsSFXOn()){
			return;
		}
		// A source that has finished is reused; a new child source is added only when every one is
		// busy.
		AudioSource source = sfxSources.Find(s => !s.isPlaying);
		if(source == null){
			GameObject obj = new GameObject("SFX");
			obj.transform.parent = transform;
			source = obj.AddComponent<AudioSource>();
			sfxSources.Add(source);
		}
		source.clip = Resources.Load<AudioClip>("Sounds/SFX/"+name);
		source.loop = loop;
		source.volume = vol;
		source.Play();
	}

	public void StopAllSFX(){
		foreach(AudioSource source in sfxSources){
			source.Stop();
		}
	}

	// The music plays on a child named "BGM" + the clip name in lower case.
	private void PlayBGM(){
		// With music off nothing plays, but the stack still changes, so the right music starts at
		// the next push or pop after it is turned on.
		if(!OptionSetting.IsBGMOn()){
			return;
		}
		BGM bgm = bgmStack[bgmStack.Count-1];
		if(bgmSource == null){
			GameObject obj = new GameObject("BGM");
			obj.transform.parent = transform;
			bgmSource = obj.AddComponent<AudioSource>();
		}
		bgmSource.gameObject.name = "BGM"+bgm.name.ToLower();
		bgmSource.gameObject.SetActive(true);
		bgmSource.clip = Resources.Load<AudioClip>("Sounds/BGM/"+bgm.name);
		bgmSource.loop = bgm.loop;
		bgmSource.volume = bgm.vol;
		bgmSource.Play();
	}
}
