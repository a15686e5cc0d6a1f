/*
 * Holds the sound sources. MusicVolume sets the theme and city sources together, OtherVolume sets
 * the shoot source, and the theme starts playing on Start.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public static SoundManager Instance;

	public AudioSource Theme;
	public AudioSource City;
	public AudioSource Shoot;

	public float MusicVolume {
		get { return Theme.volume; }
		set {
			Theme.volume = value;
			City.volume = value;
		}
	}

	public float OtherVolume {
		get { return Shoot.volume; }
		set { Shoot.volume = value; }
	}

	void Awake ()
	{
		Instance = this;
	}

	void Start ()
	{
		Theme.Play ();
	}
}
