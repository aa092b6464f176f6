/*
 * Plays background music through one serialized AudioSource and changes tracks with a fade-out, a
 * 0.1 second pause and a fade-in. It subscribes to the music volume event only while enabled, so
 * the shared AudioControlMaster does not call into a disabled manager. The first track starts at
 * once without a fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BGMManager :MonoBehaviour
{
	[SerializeField]
	private AudioSource m_audioSource;
	private BGMusicObject m_currentBGM;

	public AudioSource GetAudioSource()
	{
		return m_audioSource;
	}

	private void OnEnable()
	{
		AudioControlMaster.Instance.OnBGMVolumeChange += OnVolumeChange;
	}

	/// <summary>
	/// Does nothing before any track has been set; ChangeBGM then plays the first track at the
	/// current volume.
	/// </summary>
	private void OnVolumeChange(float newVolume)
	{
		if (m_currentBGM != null)
			m_currentBGM.ChangeVolume(m_audioSource);
	}

	private void OnDisable()
	{
		AudioControlMaster.Instance.OnBGMVolumeChange -= OnVolumeChange;
	}

	public void ChangeBGM(BGMusicObject newBGM)
	{
		// With no current track there is nothing to fade out, so the new track plays immediately.
		if (m_currentBGM == null)
		{
			m_currentBGM = newBGM;
			m_currentBGM.Play(m_audioSource);
			return;
		}

		// Stops any transition still running so that two coroutines never drive the same source's
		// volume.
		StopAllCoroutines();
		StartCoroutine(ChangeBGMCoroutine(newBGM));
	}

	IEnumerator ChangeBGMCoroutine(BGMusicObject newBGM)
	{
		float currentVolume = m_currentBGM.ProcessedVolume;

		// Lowers the volume by the elapsed time at each fixed step, roughly one unit per second,
		// so a processed volume of 0.5 fades out in about half a second.
		while (currentVolume > 0)
		{
			currentVolume -= Time.deltaTime;
			currentVolume = Mathf.Clamp01(currentVolume);
			m_audioSource.volume = currentVolume;
			yield return new WaitForFixedUpdate();
		}

		yield return new WaitForSeconds(0.1f);

		newBGM.Play(m_audioSource);
		// Play sets the source to the processed volume, so the volume is reset to 0 here to let
		// the loop below fade it in.
		m_audioSource.volume = 0;

		while (currentVolume < newBGM.ProcessedVolume)
		{
			currentVolume += Time.deltaTime;
			currentVolume = Mathf.Clamp(currentVolume, 0, newBGM.ProcessedVolume);
			m_audioSource.volume = currentVolume;
			yield return new WaitForFixedUpdate();
		}

		// Assigned only after the fade-in ends; if another ChangeBGM interrupts a transition, its
		// fade-out starts from the earlier track's processed volume.
		m_currentBGM = newBGM;

		yield break;
	}
}
