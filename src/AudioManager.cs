/*
 * Keeps one music source and a list of effect sources at volumes saved in PlayerPrefs, and plays
 * effect clips looked up by name regardless of case. Start builds the lookup and loads the saved
 * volumes. It adds the snake's source when a GameManager exists, then applies the volumes. The
 * setters apply and save a new volume at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : Singleton<AudioManager>
{
	[SerializeField]
	private AudioClip[] audioClips;
	[SerializeField]
	private AudioSource musicSource;

	private float musicVolume = 1f;

	private float effectVolume = 1f;

	public Dictionary<string, AudioClip> dicClips = new Dictionary<string, AudioClip>();

	public List<AudioSource> audioSources;

	public float effectVolumeDefault;

	public float musicVolumeDefault;

	private void Start()
	{
		foreach (AudioClip audioClip in audioClips)
		{
			// Keys are lowercased, so two clips whose names differ only in case make Add throw.
			dicClips.Add(audioClip.name.ToLower(), audioClip);
		}
		musicVolume = PlayerPrefs.GetFloat("MUSIC_VOLUME", musicVolumeDefault);
		effectVolume = PlayerPrefs.GetFloat("EFFECT_VOLUME", effectVolumeDefault);
		if (Object.FindObjectOfType<GameManager>() != null)
		{
			audioSources.Add(Singleton<GameManager>.Instance.snake.GetComponent<AudioSource>());
		}
		foreach (AudioSource audioSource in audioSources)
		{
			audioSource.volume = effectVolume;
		}
		musicSource.volume = musicVolume;
	}

	public float GetMusicVolume()
	{
		return musicVolume;
	}

	public float GetEffectVolume()
	{
		return effectVolume;
	}

	public void SetMusicVolume(float value)
	{
		musicVolume = value;
		musicSource.volume = musicVolume;
		PlayerPrefs.SetFloat("MUSIC_VOLUME", musicVolume);
	}

	public void SetEffectVolume(float value)
	{
		effectVolume = value;
		foreach (AudioSource audioSource in audioSources)
		{
			audioSource.volume = effectVolume;
		}
		PlayerPrefs.SetFloat("EFFECT_VOLUME", effectVolume);
	}

	public void Play(string name)
	{
		foreach (AudioSource audioSource in audioSources)
		{
			// Every effect source plays the clip, and an unknown name throws KeyNotFoundException.
			audioSource.PlayOneShot(dicClips[name.ToLower()]);
		}
	}
}
