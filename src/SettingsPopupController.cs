/*
 * Settings popup that copies the music and sound volumes from SoundManager into its sliders on
 * Start and writes slider changes back. A blood value of exactly 1 turns blood on.
 */
using UnityEngine;
using UnityEngine.AppAdvisory;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SettingsPopupController : MonoBehaviour
{
	public GameObject PanelCanvas;

	public GameObject MusicVolumeObject;
	public GameObject SoundVolumeObject;
	public GameObject BloodObject;

	Slider MusicSlider;
	Slider SoundSlider;
	Slider BloodSlider;

	public void Awake ()
	{
		// The sliders are cached in Awake so they exist before Start assigns their values.
		MusicSlider = MusicVolumeObject.GetComponent<Slider> ();
		SoundSlider = SoundVolumeObject.GetComponent<Slider> ();
		if (BloodObject != null)
			BloodSlider = BloodObject.GetComponent<Slider> ();
	}

	// Use this for initialization 
	public void Start ()
	{
		MusicSlider.value = SoundManager.Instance.MusicVolume;
		SoundSlider.value = SoundManager.Instance.OtherVolume;
	}

	public void MusicVolumeChanged ()
	{
		SoundManager.Instance.MusicVolume = MusicSlider.value;
	}

	public void BloodChanged ()
	{
		// Without a blood slider, the music slider's value is used instead, so blood is on only
		// while the music volume is exactly 1.
		Slider slider = BloodSlider != null ? BloodSlider : MusicSlider;
		SettingsManager.SetBloodStatus (slider.value == 1);
	}

	public void SoundVolumeChanged ()
	{		
		SoundManager.Instance.OtherVolume = SoundSlider.value;
	}

	public void DisposePopup ()
	{
		Destroy (gameObject);
	}
}
