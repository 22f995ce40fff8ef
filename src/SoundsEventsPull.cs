/*
 * Plays music and one-shot sounds through two sources, reached through Instance, which each Awake
 * points at the newest copy. Music starts silent and fades up to full; stopping fades from the
 * current volume, then stops the source.
 */
using System.Collections;
using UnityEngine;

public class SoundsEventsPull : MonoBehaviour {

  public AudioClip[] musics;            // Clips by MUSICS_LIST
  public AudioClip[] sounds;            // Clips by SOUNDS_LIST
  public AudioSource musicSource;
  public AudioSource soundSource;

  private static SoundsEventsPull _instance;
  public static SoundsEventsPull Instance {
    get { return _instance; }
  }

  void Awake () {
    _instance = this;
  }

  public void PublishPlayMusic (MUSICS_LIST music, bool loop, float fade) {
    // Stopping the running fade keeps two fades from writing the volume at once.
    StopAllCoroutines ();
    musicSource.clip = musics [(int)music];
    musicSource.loop = loop;
    musicSource.Play ();
    StartCoroutine (FadeMusic (0f, 1f, fade, false));
  }

  public void PublishStopMusic (float fade) {
    StopAllCoroutines ();
    StartCoroutine (FadeMusic (musicSource.volume, 0f, fade, true));
  }

  public void PublishMuteSound (bool mute) {
    musicSource.mute = mute;
    soundSource.mute = mute;
  }

  public void PublishPlaySound (SOUNDS_LIST sound) {
    soundSource.PlayOneShot (sounds [(int)sound]);
  }

  IEnumerator FadeMusic (float from, float to, float fade, bool stopAtEnd) {
    // A fade of 0 sets the final volume at once; halfway through a 1 s fade-in, the volume is 0.5.
    for (float tm = 0f; tm < fade; tm += Time.deltaTime) {
      musicSource.volume = from + (to - from) * tm / fade;
      yield return null;
    }
    musicSource.volume = to;
    if (stopAtEnd)
      musicSource.Stop ();
  }
}
