/*
 * Fills the score and coin labels, shows or hides the new-high-score marker, and slides the object
 * toward smaller z. StartMovement sets the speed, the start point and the finish z, and Update
 * then moves the object at speed units per second until its z reaches the finish.
 */
using TMPro;
using UnityEngine;

public class ScoresMovement : MonoBehaviour {

  private Vector3 _movement;
  private float currentSpeed;
  private float finishZ;
  private bool needMovement;

  [Header("Top Score")] [SerializeField] private TextMeshPro topScoreText;
  [Header("Current Score")] [SerializeField] private TextMeshPro currentScoreText;
  [Header("New High Score")] [SerializeField] private GameObject newHiScoreText;

  [Header("Coins")] [SerializeField] private TextMeshPro coinsText;
  [Header("CoinsAdded")] [SerializeField] private TextMeshPro coinsAddedText;


  // Update is called once per frame
  private void Update() {
    if (needMovement) {
      // Update moves along the object's local back axis, while this check compares world z with
      // finishZ; if z already starts at or below finishZ, movement stops on the first frame.
      if (transform.position.z > finishZ) {
        _movement = Vector3.back * currentSpeed * Time.deltaTime;
        transform.Translate(_movement);
      } else
        needMovement = false;
    }
  }

  public void SetParams(int topScore, int currScore, bool newHiScore, int currCoins, int coinsAdded) {
    topScoreText.text = "Top: " + topScore;
    currentScoreText.text = currScore.ToString();
    newHiScoreText.SetActive(newHiScore);

    coinsText.text = currCoins.ToString();
    coinsAddedText.text = coinsAdded.ToString();
  }

  //Start movement
  public void StartMovement(Vector3 _startPoint, Vector3 _endPoint, float speed) {
    currentSpeed = speed;
    transform.localPosition = _startPoint;
    finishZ = _endPoint.z;
    needMovement = true;
  }
}
