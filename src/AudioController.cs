using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the clips from Resources/Sounds. Music is muted while Settings.music is off, other sounds
/// while Settings.sounds is off.
/// </summary>
public class AudioController {
	public static AudioController instance;

	List<AudioSource> music = new List<AudioSource>();
	List<AudioSource> sounds = new List<AudioSource>();

	public AudioController() {
		instance = this;
	}

	public GameObject CreateAudio(string name, bool loop, bool isMusic) {
		GameObject audio = new GameObject(name);
		AudioSource source = audio.AddComponent<AudioSource>();
		source.clip = ResourcesController.Load("Sounds/" + name) as AudioClip;
		source.loop = loop;
		(isMusic ? music : sounds).Add(source);
		UpdateMute();
		source.Play();
		return audio;
	}

	public void RemoveAudio(GameObject audio) {
		if (audio == null)
			return;
		music.Remove(audio.GetComponent<AudioSource>());
		sounds.Remove(audio.GetComponent<AudioSource>());
		Object.Destroy(audio);
	}

	public void UnPauseAudio(GameObject audio) {
		if (audio != null)
			audio.GetComponent<AudioSource>().UnPause();
	}

	/// <summary>
	/// Applies Settings.music and Settings.sounds to what is playing.
	/// </summary>
	public void UpdateMute() {
		foreach (AudioSource source in music) {
			source.mute = !Settings.music;
		}
		foreach (AudioSource source in sounds) {
			source.mute = !Settings.sounds;
		}
	}
}
