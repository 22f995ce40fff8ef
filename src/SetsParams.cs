/*
 * Holds set objects and two options; a context-menu command sorts the array by name.
 */
using UnityEngine;
using System;

public class SetsParams : MonoBehaviour {
  public bool Random;
  public int CycleCount;
  public GameObject[] setsArray;
  [ContextMenu ("Sort Sets by Name")]
  void DoSortSets () {
    Array.Sort (setsArray, (a, b) => a.name.CompareTo (b.name));
  }
}
