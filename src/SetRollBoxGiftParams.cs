/*
 * Holds references to two text objects and a model object, with no logic.
 */
using UnityEngine;

public class SetRollBoxGiftParams : MonoBehaviour {
  public GameObject winModelText;
  public GameObject newModelText;
  public GameObject winModelGameObject;
}
