/*
 * Scales the unit along a curve once, then stops touching its scale.
 */
using UnityEngine;

// The main unit emerges over mainUnitEmergingTime along GlobalCurvesSet.MainUnitEmergingCurve
public class MainUnitController : MonoBehaviour {
  public float mainUnitEmergingTime = 1.0f;
  private float emergingT = 0f;

  void Update () {
    if (emergingT >= 1f)
      return;

    // At 0.5 s and 1/60 s a frame, each frame adds 1/30, so about 30 frames.
    emergingT += Time.deltaTime / mainUnitEmergingTime;
    transform.localScale = Vector3.one * GlobalCurvesSet.Instance.MainUnitEmergingCurve.Evaluate (emergingT);
  }
}
