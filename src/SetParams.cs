/*
 * Stores two flags and a depth that defaults to 1, with no logic.
 */
using UnityEngine;

public class SetParams : MonoBehaviour {
  public bool needChangeColor;
  public bool lastTutorialSet;
  public float setDepth = 1;
}
