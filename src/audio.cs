/*
 * Plays a clip loaded from Resources by path once on the assigned AudioSource, at the volume that
 * Start sets to 0.15.
 */
using UnityEngine;

public class audio : MonoBehaviour
{
    public AudioSource music;
    public float musicVolume;
	// Use this for initialization
	void Start () 
    {
        musicVolume = 0.15f;
	}

    void OnGUI()
    {
    }

    public void PlayMusic(string path)
    {
        AudioClip _audio = Resources.Load(path) as AudioClip;
        music.PlayOneShot(_audio, musicVolume);
    }
}
