using UnityEngine;
using UnityEngine.Events;

// The left and right keys, while touch is enabled
public class OnKeyboardScript : MonoBehaviour {
  public UnityEvent OnLeft = new UnityEvent ();
  public UnityEvent OnRight = new UnityEvent ();

  void Update () {
    if (!TouchEventSystem.Instance.Enabled)
      return;

    if (Input.GetKeyDown (KeyCode.LeftArrow))
      OnLeft.Invoke ();
    if (Input.GetKeyDown (KeyCode.RightArrow))
      OnRight.Invoke ();
  }
}
