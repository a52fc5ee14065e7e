using UnityEngine;

/// <summary>
/// Plays the game's sound effects. One instance lives on its own "Sound" object, made on first
/// use and kept across scene loads, so any script can call Sound.Instance.PlayOneShot(path).
/// </summary>
public class Sound : MonoBehaviour
{
	private static Sound _instance;

	private AudioSource _source;

	public static Sound Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("Sound");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<Sound>();
			}
			return _instance;
		}
	}

	void Awake()
	{
		// A Sound a scene already holds serves as the instance too.
		if (_instance == null)
		{
			_instance = this;
		}
		_source = gameObject.AddComponent<AudioSource>();
	}

	/// <summary>
	/// Plays the AudioClip at this Resources path (for example "Sounds/War/hit") once; clips
	/// may overlap. The clip is loaded from Resources on every call.
	/// </summary>
	public void PlayOneShot(string path)
	{
		AudioClip clip = Resources.Load(path) as AudioClip;
		if (clip != null)
		{
			_source.PlayOneShot(clip, 1f);
		}
	}
}
