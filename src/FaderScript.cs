using UnityEngine;

public class FaderScript : MonoBehaviour {

  // Seconds over which the music fades out
  public float duration = 1.0f;

  private static FaderScript _instance;
  public static FaderScript Instance {
    get { return _instance; }
  }

  void Awake () {
    _instance = this;
  }
}
