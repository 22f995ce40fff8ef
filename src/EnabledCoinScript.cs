using UnityEngine;

// A coin on a set: shown, it can be taken; hidden, it can't
public class EnabledCoinScript : MonoBehaviour {
  public bool EnabledCoin {
    get { return gameObject.activeSelf; }
    set { gameObject.SetActive (value); }
  }
}
