/*
 * Controls a next button and a cancel button. On enable, it sets each button's visibility from its
 * flag and turns touch input back on. The show and hide methods animate the buttons through
 * UIPositionAnimationScript, and a null button is ignored.
 */
using UnityEngine;

public class SetPrizeBoxParams : MonoBehaviour {

  public GameObject nextButton;
  public GameObject cancelButton;
  public bool needShowButtonOnEnable;
  public bool needShowCancelOnEnable;

  void OnEnable () {
    if (nextButton != null)
      nextButton.SetActive (needShowButtonOnEnable);
    if (cancelButton != null)
      cancelButton.SetActive (needShowCancelOnEnable);
    TouchEventSystem.Instance.Enabled = true;
  }

  public void HideNextButton () {
    if (nextButton != null)
      nextButton.GetComponent<UIPositionAnimationScript> ().HideObject(null, false);
  }

  public void ShowNextButton () {
    // An inactive button is only activated, without the show animation; an already active button
    // gets the animation.
    if (nextButton != null) {
      if (!nextButton.activeSelf)
        nextButton.SetActive (true);
      else
        nextButton.GetComponent<UIPositionAnimationScript> ().ShowObject();
    }
  }

  public void HideCancelButton () {
    if (cancelButton != null)
      cancelButton.GetComponent<UIPositionAnimationScript> ().HideObject(null, false);
  }

  public void ShowCancelButton () {
    if (cancelButton != null) {
      if (!cancelButton.activeSelf)
        cancelButton.SetActive (true);
      else
        cancelButton.GetComponent<UIPositionAnimationScript> ().ShowObject();
    }
  }
}
