using UnityEngine;

/// <summary>
/// Persists across scene loads so background music keeps playing between scenes.
/// </summary>
public class AudioManager : MonoBehaviour
{
	public static AudioManager instance = null;
	public AudioSource musicSource;						//Drag a reference to the audio source which will play the music.
	
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	void Start()
	{
		// Assigned in Start, not Awake, so other scripts reading instance during their own Awake
		// may still see null.
		instance = this;
	}
}
