using System.Linq;
using UnityEngine;
using UnityEngine.Events;

// A tap whose nearest hit is this object's collider, while touch and this object's group are enabled
public class OnTouchScript : MonoBehaviour {
  public int group = 1;
  public UnityEvent OnMouseDown = new UnityEvent ();

  void Update () {
    if (!Input.GetMouseButtonDown (0) || !TouchEventSystem.Instance.Enabled || !TouchEventSystem.Instance.isEnabledGroups (group))
      return;

    RaycastHit[] hits = Physics.RaycastAll (Camera.main.ScreenPointToRay (Input.mousePosition));
    if (hits.Length > 0 && hits.OrderBy (hit => hit.distance).First ().collider.gameObject == gameObject)
      OnMouseDown.Invoke ();
  }
}
