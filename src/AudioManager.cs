/*
 * Stores the mute choice in GameManager's saved data, saves it, and applies it by setting this
 * object's AudioSource volume to full or zero.
 */
using UnityEngine;

public class AudioManager : SingleMonoDontDestroyOnLoad<AudioManager>
{
	public void VoiceOn()
	{
		SingleMono<GameManager>.Instance.developData.voiceMute = false;
		SingleMono<GameManager>.Instance.SaveData();

		GetComponent<AudioSource>().volume = 1;
	}

	public void VoiceOff()
	{
		SingleMono<GameManager>.Instance.developData.voiceMute = true;
		SingleMono<GameManager>.Instance.SaveData();

		GetComponent<AudioSource>().volume = 0;
	}
}
