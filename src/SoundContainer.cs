/*
 * Plays a random clip from m_audioClips on the attached AudioSource at a random pitch, or stops
 * it. Play either restarts the sound, starts it only when nothing is playing, or stops it.
 */
using UnityEngine;

public class SoundContainer : MonoBehaviour {
	
	public AudioClip[] m_audioClips = null;

	public void Play (bool a_play, bool a_loop = false, float a_minPitch = 1.0f, float a_maxPitch = 1.0f, bool a_playInstantly = true) {
		// An empty clip array makes Play do nothing, including a stop request.
		if(m_audioClips.Length == 0) {
			return;
		}
		if(a_play) {
			// With a_playInstantly true, the current sound is cut off and a new one starts; with
			// false, a running sound is left alone.
			if(a_playInstantly) {
				PlaySound(a_loop, a_minPitch, a_maxPitch);
			}
			else if (!audio.isPlaying) {
				PlaySound(a_loop, a_minPitch, a_maxPitch);
			}
		}
		else {
			audio.Stop();
		}
	}

	private void PlaySound (bool a_loop = false, float a_minPitch = 1.0f, float a_maxPitch = 1.0f) {
		audio.Stop();
		audio.clip = m_audioClips[Random.Range(0, m_audioClips.Length)];
		// The float Random.Range includes both bounds, so the default bounds of 1 to 1 give a
		// pitch of exactly 1.
		audio.pitch = Random.Range(a_minPitch, a_maxPitch);
		audio.loop = a_loop;
		audio.Play();
	}
}
