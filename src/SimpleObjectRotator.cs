/*
 * Spins the object about the world y axis at speed degrees per second. Switching rotation off
 * eases it back, over timeToRestore seconds, to the rotation it had in Awake.
 */
using System.Collections;
using UnityEngine;

public class SimpleObjectRotator : MonoBehaviour {
  public float speed = 10.0f;
  private Quaternion initialRotation;
  private Quaternion targetRotation;
  public float timeToRestore = 0.5f;

  private bool rotationEnabled = true;

  void Awake() {
    targetRotation = transform.rotation;
  }
	
  void Update () {
    if (rotationEnabled) {
      transform.Rotate(new Vector3 (0, Time.deltaTime * speed, 0), Space.World);
    }
  }

  public void RotateObject(bool _enabled) {
    rotationEnabled = _enabled;
    // Stops a running restore so that quick toggles never leave two restores fighting.
    StopAllCoroutines();

    if (!rotationEnabled) {
      StartCoroutine(RestoreRotation());
    }
  }

  // Plavno vraschaem v iznachalnuyu tochku, tut ne optimal'no vse peresechit' s adnoi iz igrovih stranic...
  IEnumerator RestoreRotation() {
    initialRotation = transform.rotation;

    // Steps by the fixed time step once per physics update, then sets the exact target at the end.
    for (float tm = 0; tm < timeToRestore; tm+=Time.fixedDeltaTime) {
      Quaternion currentRotation = Quaternion.Lerp(initialRotation, targetRotation, tm / timeToRestore);
      transform.rotation = currentRotation;
      yield return new WaitForFixedUpdate();
    }
    transform.rotation = targetRotation;

  }

}
