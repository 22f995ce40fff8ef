using System.Linq;
using UnityEngine;
using UnityEngine.Events;

// A tap whose nearest hit is this object's collider, while touch and this object's group are enabled
public class OnTouchScript : MonoBehaviour {
  public int group = 1;
  public UnityEvent OnMouseDown = new UnityEvent ();

  // The object a tap hit, found once a frame, so that what one tap changes can't redirect it
  private static int tapFrame = -1;
  private static GameObject tapped;

  void Update () {
    if (!Input.GetMouseButtonDown (0))
      return;

    if (tapFrame != Time.frameCount) {
      tapFrame = Time.frameCount;
      RaycastHit[] hits = Physics.RaycastAll (Camera.main.ScreenPointToRay (Input.mousePosition));
      tapped = hits.Length > 0 ? hits.OrderBy (hit => hit.distance).First ().collider.gameObject : null;
    }

    if (tapped == gameObject && TouchEventSystem.Instance.Enabled && TouchEventSystem.Instance.isEnabledGroups (group))
      OnMouseDown.Invoke ();
  }
}
