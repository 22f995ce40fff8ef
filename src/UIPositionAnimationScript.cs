/*
 * Remembers the local position from Awake as the shown place and moves linearly between it and
 * that place plus hideOffset over duration.
 */
using System;
using System.Collections;
using UnityEngine;

// Slides a button out of its place and back into it; shown again, it stands in its place
public class UIPositionAnimationScript : MonoBehaviour {
  public Vector3 hideOffset = new Vector3 (0, -3.0f, 0);
  public float duration = 0.3f;
  private Vector3 shownPosition;

  void Awake () {
    shownPosition = transform.localPosition;
  }

  void OnEnable () {
    transform.localPosition = shownPosition;
  }

  public void HideObject (Action onHidden, bool deactivate) {
    // A new slide replaces a running one and starts from wherever the object stands.
    StopAllCoroutines ();
    StartCoroutine (Slide (shownPosition + hideOffset, onHidden, deactivate));
  }

  public void ShowObject () {
    StopAllCoroutines ();
    StartCoroutine (Slide (shownPosition, null, false));
  }

  IEnumerator Slide (Vector3 target, Action onDone, bool deactivate) {
    Vector3 from = transform.localPosition;
    for (float tm = 0f; tm < duration; tm += Time.deltaTime) {
      transform.localPosition = Vector3.Lerp (from, target, tm / duration);
      yield return null;
    }
    // Snaps to the exact target before calling back and deactivating.
    transform.localPosition = target;
    if (onDone != null)
      onDone ();
    if (deactivate)
      gameObject.SetActive (false);
  }
}
