using System;
using UnityEngine;
using UnityEngine.UI;

public class OptionsUIManager : MonoBehaviour {

	public Text musicVolumeTxt;
	public Slider musicSlider;
	public Text soundVolumeTxt;
	public Slider soundSlider;
	public Text ambianceVolumeTxt;
	public Slider ambianceSlider;

	public Text langTxt;
	public Dropdown langDropdown;

	public delegate void OptionsAction();
	/// <summary>
	/// Raised with no arguments once the validate button has refreshed the language and relabelled
	/// the options, so listeners can update their own text.
	/// </summary>
	public static event OptionsAction OnValidate;
	/// <summary>
	/// Raised after each volume change has already been written to Save, so listeners reading Save
	/// see the new value.
	/// </summary>
	public static event OptionsAction OnChange;



	/// <summary>
	/// Labels are built from the saved values first, then the sliders and the dropdown are set from
	/// those same values.
	/// </summary>
	void Awake () {
		Translate ();
		musicSlider.value = Save.MusicVolume ();
		soundSlider.value = Save.SoundVolume ();
		ambianceSlider.value = Save.AmbianceVolume ();

		langDropdown.value = Save.Lang ();
    }

	public void MusicVolumeChange(float val)
	{
		// The fraction is truncated, not rounded: a slider value of 0.756 shows as 75%.
		musicVolumeTxt.text = Lang.Str ("music_volume") + " (" + Math.Truncate (val * 100) + "%)";
		Save.SaveMusicVolume (val);
		if (OnChange != null) OnChange ();
	}

	public void SoundVolumeChange(float val)
	{
		soundVolumeTxt.text = Lang.Str ("sound_volume") + " (" + Math.Truncate (val * 100) + "%)";
		Save.SaveSoundVolume (val);
		if (OnChange != null) OnChange ();
	}

	public void AmbianceVolumeChange(float val)
	{
		ambianceVolumeTxt.text = Lang.Str ("ambiance_volume") + " (" + Math.Truncate (val * 100) + "%)";
		Save.SaveAmbianceVolume (val);
		if (OnChange != null) OnChange ();
	}

	public void ValidateOptionsBtnClicked()
	{
		// The language is refreshed before Translate so the labels use the newly chosen language.
		Lang.Update ();
		Translate ();
		if (OnValidate != null) OnValidate ();
	}

	public void LanguageChanged(int value)
	{
		// Only stores the dropdown index; the text changes when the options are validated.
		Save.SaveLang (value);
	}

	public void Translate()
	{
		// Reads the stored volumes rather than the sliders.
		musicVolumeTxt.text = Lang.Str ("music_volume") + " (" + Math.Truncate (Save.MusicVolume () * 100) + "%)";
		soundVolumeTxt.text = Lang.Str ("sound_volume") + " (" + Math.Truncate (Save.SoundVolume () * 100) + "%)";
		ambianceVolumeTxt.text = Lang.Str ("ambiance_volume") + " (" + Math.Truncate (Save.AmbianceVolume () * 100) + "%)";

		langTxt.text = Lang.Str ("language");
	}

	public void OpenMinevanWebsite()
	{
		Application.OpenURL ("https://hanafuda.minevan.com");
	}

}
