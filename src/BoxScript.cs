/*
 * Moves the unit one lane at a time within its x range and reacts when its box meets another: a
 * set's own box scores a point, a coin is collected, and a digit-named block ends the game.
 */
using UnityEngine;

// The main unit: moves a lane left or right within the road, and meets what the sets carry
public class BoxScript : MonoBehaviour {
  public float laneWidth = 1.0f;
  public float minX = -1.0f;
  public float maxX = 1.0f;
  public float rotationalSpeed = 4.0f;

  private bool isDead = false;

  public void leftT () {
    MoveToLane (-laneWidth);
  }

  public void rightT () {
    MoveToLane (laneWidth);
  }

  private void MoveToLane (float delta) {
    Vector3 pos = transform.position;
    // A single unit at x 1 moving right gets 1 + 1 = 2, clamped back to 1. The camera is asked to
    // rotate even then.
    pos.x = Mathf.Clamp (pos.x + delta, minX, maxX);
    transform.position = pos;
    MainCameraRotator.Instance.RotateMatching (pos.x, rotationalSpeed);
  }

  void OnTriggerEnter (Collider other) {
    // After the first block hit every later trigger is ignored, so GameOver runs only once.
    if (isDead)
      return;

    MainControllerScript game = MainControllerScript.Instance;
    SetParams set = other.GetComponent<SetParams> ();
    EnabledCoinScript coin = other.GetComponent<EnabledCoinScript> ();

    if (set != null) {
      game.CurrentScore += 1;
      game.scoreText.text = game.CurrentScore.ToString ();

      if (set.lastTutorialSet) {
        string key = "needDoubleTutorial";
        if (game.currentPlayerType == Block_Type.BT_SINGLE) {
          key = "needSingleTutorial";
          game.NeedSingleTutorial = false;
        } else {
          game.NeedDoubleTutorial = false;
        }
        ELNETROUserDefaults ELNETRODefaults = ELNETROUserDefaults.standardUserDefaults;
        ELNETRODefaults.setObjectForKey (key, false);
        ELNETRODefaults.synchronize ();
      }

      if (set.needChangeColor)
        GameColorSwapper.Instance.Beginning ();
    } else if (coin != null) {
      coin.EnabledCoin = false;
      game.CoinsCount += 1;
      game.CoinsAdded += 1;
    } else if (other.name.Length > 1 && char.IsDigit (other.name [0]) && char.IsDigit (other.name [1])) {
      // Blocks are the digit-named children of a set
      isDead = true;
      game.GameOver ();
    }
  }
}
