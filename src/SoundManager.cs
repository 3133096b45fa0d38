using UnityEngine;

/// <summary>
/// Plays the scene's clips by name: environment music loops on its own source, effects play on the
/// effect source, and an object's sound on that object's AudioSource.
/// </summary>
public class SoundManager : MonoBehaviour {

	private static SoundManager _instance;
	public static SoundManager Instance { get { return _instance; } }
	void Awake() { _instance = this; }

	public AudioClip[] clips;
	public AudioSource musicSource;
	public AudioSource sfxSource;

	/// <summary>
	/// Center plays unpanned, as the music source does.
	/// </summary>
	public static void PlayEnvironmentMusic(string clipName, SoundDirection direction){
		Instance.musicSource.loop = true;
		Play (Instance.musicSource, clipName);
	}

	public static void PlaySfx(string clipName){
		Play (Instance.sfxSource, clipName);
	}

	public static void PlayObjectSound(GameObject obj, string clipName){
		Play (obj.GetComponent<AudioSource> (), clipName);
	}

	static void Play(AudioSource source, string clipName){
		source.clip = System.Array.Find (Instance.clips, c => c.name == clipName);
		source.Play ();
	}
}

public enum SoundDirection {
	Center
}
