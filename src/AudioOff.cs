/*
 * Shows either the audio-on or the audio-off button and stores which state was chosen.
 */
using UnityEngine;

public class AudioOff : MonoBehaviour
{
	public GameObject AudioOffBtn;
	public GameObject AudioOnBtn;
	public bool AudioOn = true;

	public void OnBtnAudio(bool on)
	{
		AudioOnBtn.SetActive(on);
		AudioOffBtn.SetActive(!on);
		AudioOn = on;
	}
}
