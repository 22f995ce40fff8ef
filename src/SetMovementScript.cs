using UnityEngine;

// On setPrefab: moves its set toward the unit at the game's speed, and hands it to NextSet once it
// has passed the border
public class SetMovementScript : MonoBehaviour {
  void Update () {
    MainControllerScript game = MainControllerScript.Instance;
    transform.Translate (Vector3.back * game.currentGameSpeed * Time.deltaTime);

    if (transform.position.z < game.border.transform.position.z)
      game.NextSet (gameObject);
  }
}
