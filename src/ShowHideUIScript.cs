/*
 * Holds an inspector-assigned array of button objects and nothing more.
 */
using UnityEngine;

public class ShowHideUIScript : MonoBehaviour {
  [SerializeField] GameObject[] buttons;
}
