/*
 * Runs an endlessly wrapping, swipeable carousel of model cells. ScrollController keeps a ring of
 * child indices whose slot 10 is the selected cell, drives dragging and snapping from a per-frame
 * coroutine, and fills price, name and buttons from ShoppingArray data. Check triggers move a cell
 * that crosses an edge to the other side and shift the ring by one, CellMagnifier scales cells by
 * distance, and CellController toggles a model's spin.
 */
using TMPro;
using System.Collections;
using UnityEngine;

public class CellController : MonoBehaviour {

  [SerializeField]
  public GameObject model;

  /// <summary>
  /// Passing false makes SimpleObjectRotator ease the model back to its starting rotation.
  /// </summary>
  public void SetActive(bool value) {

    model.GetComponent<SimpleObjectRotator>().RotateObject(value);
  }
}

public class CellMagnifier : MonoBehaviour {

  private AnimationCurve cellMagnification;
  private float maxDistance = 6.0f;
  private float curScale = 1.0f;
  private ScrollController scrollController;

  void Awake () {
    cellMagnification = gameObject.GetComponentInParent<ScrollController> ().cellMagnification;
    maxDistance = gameObject.GetComponentInParent<ScrollController> ().magnificationWidth / 2f;
    scrollController = gameObject.GetComponentInParent<ScrollController> ();
  }

  void Update () {
    // Scale is the curve at (maxDistance - distance) / maxDistance, clamped to 0..1; with
    // maxDistance 10, a parent 4 units from the controller gives curve(0.6), and 10 or more units
    // gives curve(0).
    curScale = cellMagnification.Evaluate(Mathf.Clamp(maxDistance - Mathf.Abs(Vector3.Distance(scrollController.gameObject.transform.position, transform.parent.position)), 0, maxDistance) / maxDistance );
    transform.localScale = new Vector3 (curScale, curScale, 1.0f);
  }
}

public class Check : MonoBehaviour {

  public CHECK_SIDE_TYPE colliderSideType;

  /// <summary>
  /// A cell crossing an edge jumps one full ring width, for example 20 cells of 1.6 give 32 units,
  /// and the selection shifts by one so the ring list matches where the cells sit.
  /// </summary>
  void OnTriggerEnter(Collider other) {

    int countCells = ScrollController.Instance.cellsCount;
    float cellsWidth = ScrollController.Instance.cellWidth;
    int currNum = ScrollController.Instance.GetCurrentCellNum ();

    if (colliderSideType == CHECK_SIDE_TYPE.CST_LEFT) {

      other.transform.localPosition += Vector3.right * cellsWidth * countCells;
      ScrollController.Instance.SetCurrentCellNum (currNum+1);

    } else if (colliderSideType == CHECK_SIDE_TYPE.CST_RIGHT) {

      other.transform.localPosition += Vector3.left * cellsWidth * countCells;
      ScrollController.Instance.SetCurrentCellNum (currNum-1);

    }
  }
}

public class ScrollController : MonoBehaviour {

  private static ScrollController _instance;

  private Rect screenRect;
  private SwipeStateTypes swipeState;
  /// <summary>
  /// Child indices in left-to-right order; slot 10 is the selected cell, so this order selects cell
  /// 1. The list always has 20 entries, so cells needs at least 20 children.
  /// </summary>
  private ArrayList cellsPositions = new ArrayList(new int[] { 11, 12, 13, 14, 15, 16, 17, 18, 19, 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 } );

  public float cellWidth = 1.6f;
  public float swipeSensitivity = 2.0f;
  public AnimationCurve curve;
  public BoxCollider touchArea;
  public GameObject cells;
  public GameObject texts;
  public Animator selectionAnimator;
  public AnimationCurve cellMagnification;
  public int magnificationWidth = 20;
  [HideInInspector]
  public int cellsCount;
  public TextMeshPro modelNameText;
  public TextMeshPro modelPriceText;
  public GameObject backButton;
  public GameObject buyButton;

  public static ScrollController Instance {
    get {
      return _instance;
    }
  }

  void Awake () {
    _instance = this;
    cellsCount = cells.transform.childCount;
  }

  void Start () {

  }

  void OnEnable () {
    SetCurrentCellNum (MainControllerScript.Instance.currentPlayerUnitNum, true);
    Input.multiTouchEnabled = false;
    // A pointer outside this rect ends a swipe as if the button were released.
    screenRect = new Rect(0, 0, Screen.width - 1, Screen.height - 1);
    ActivateAnimForCurrentModel ();
    GetBuyStatesForAllModels ();
    StartCoroutine(TouchCoroutine ());
  }

  public void SetCurrentCellNum (int value, bool needRepaint = false) {

    // Wraps like the ring: 20 or more becomes 0, and negatives become 19.
    if (value >= cellsPositions.Count) {
      value = 0;
    }

    if (value < 0) {
      value = cellsPositions.Count - 1;
    }

    // Rotates the ring so value lands in slot 10: from the starting order, value 3 gives delta -2
    // and moves 11 and 12 from the front to the back; value 0 gives delta 1 and moves 10 from the
    // back to the front.
    int delta = (int)cellsPositions [10] - value;
    if (delta > 0){
      ArrayList tempArr = new ArrayList(cellsPositions.GetRange (cellsPositions.Count - delta, delta));
      cellsPositions.RemoveRange(cellsPositions.Count - delta, delta);
      cellsPositions.InsertRange(0, tempArr);
    }                                                               
    else if (delta < 0) {
      delta = Mathf.Abs (delta);
      ArrayList tempArr = new ArrayList(cellsPositions.GetRange (0, delta));
      cellsPositions.InsertRange(cellsPositions.Count, tempArr);
      cellsPositions.RemoveRange(0, delta);
    }

    // REPAIR NUMBERING
    if (needRepaint) {
      // Repaint lays cells out by slot with x = cellWidth * (i - cellsCount/2), using integer
      // division, so with 20 cells of width 1.6 slot 10 sits at 0 and slot 0 at -16.
      int i = 0;
      cells.transform.localPosition = new Vector3 (0, 0, 0);
      foreach (int curPos in cellsPositions) {
        Vector3 cellPos = cells.transform.GetChild (curPos).transform.localPosition;

        cellPos.x = cellWidth * (i - cellsCount/2);
        cells.transform.GetChild (curPos).transform.localPosition = cellPos;

        i++;
      }
    }
  }

  public int GetCurrentCellNum() {
    return (int)cellsPositions [10];
  }

  public CellController GetCurrentCell () {
    int cellNum = GetCurrentCellNum ();
    return cells.transform.GetChild (cellNum).gameObject.GetComponent<CellController>();
  }

  public void GetDescriptionInfoForCurrentModel () {
    DescriptionInfo script = GetCurrentCell ().model.GetComponent<DescriptionInfo>();

    if (script.needToBuy) {
      modelPriceText.text = script.priceText;
      backButton.SetActive (false);
      buyButton.SetActive (true);
    } else {
      modelPriceText.text = string.Empty;
      buyButton.SetActive (false);
      backButton.SetActive (true);
    }

    modelNameText.text = "MODEL: " + script.UnitName;
  }

  public void GetBuyStatesForAllModels () {
    // Items are indexed by child index; each must be a Hashtable with a bool needToBuy and a
    // string price, or the casts fail.
    ArrayList tempArr = ShoppingArray.Instance.GetShoppingItems ();
    for (int i = 0; i < cellsPositions.Count; i++) {
      int curPos = (int)cellsPositions [i];
      Hashtable modelParam = tempArr [curPos] as Hashtable;

      GameObject currModel = cells.transform.GetChild (curPos).gameObject.GetComponent<CellController> ().model;

      bool needToBuy = (bool)modelParam ["needToBuy"];
      string priceText = (string)modelParam ["price"];

      currModel.GetComponent<ChangeMaterialScript> ().SetCurrenMaterial (needToBuy);
      currModel.GetComponent<DescriptionInfo> ().needToBuy = needToBuy;
      currModel.GetComponent<DescriptionInfo> ().priceText = priceText;
    }
    GetDescriptionInfoForCurrentModel ();
  }

  public void PurchaseCurrentModel () {
    // Touch stays off until the callback runs; Invoke finds the 0.2 second refresh by name, so
    // renaming RefreshStatesWithDelay breaks it.
    TouchEventSystem.Instance.Enabled = false;
    int curNum = (int)cellsPositions [10];
    ShoppingArray.Instance.PurchaseModel (curNum, (bool result) => {
      if (result) {
        Invoke ("RefreshStatesWithDelay", 0.2f);
      }
      TouchEventSystem.Instance.Enabled = true;
    });
  }

  public void RestorePurchases () {
    TouchEventSystem.Instance.Enabled = true;
    ShoppingArray.Instance.RestorePurchases (result => {
      if (result) {
        Invoke ("RefreshStatesWithDelay", 0.2f);
      }
      TouchEventSystem.Instance.Enabled = true;
    });
  }

  private void RefreshStatesWithDelay () {
    GetBuyStatesForAllModels ();
  }

  public void ActivateAnimForCurrentModel () {
    bool needActivate;
    for (int i = 0; i < cellsPositions.Count; i++) {
      if (i == 10) {
        needActivate = true;
      } else {
        needActivate = false;
      }

      int curPos = (int)cellsPositions [i];
      cells.transform.GetChild (curPos).gameObject.GetComponent<CellController>().SetActive(needActivate);
    }
  }

  public void DeactivateAnimForAllModels () {
    for (int i = 0; i < cellsPositions.Count; i++) {
      int curPos = (int)cellsPositions [i];
      cells.transform.GetChild (curPos).gameObject.GetComponent<CellController>().SetActive(false);
    }
  }

  /// <summary>
  /// Idle waits for a press that hits this object's collider, start-swipe drags or snaps the cells,
  /// and click just returns to idle; positions are in viewport units.
  /// </summary>
  IEnumerator TouchCoroutine () {
    Vector3 newDeltaMove = Vector3.zero;
    Vector3 deltaMove = Vector3.zero;
    Vector3 endPos = Vector3.zero;
    Vector3 startPos = Vector3.zero;
    Vector3 startScrollerPos = cells.transform.localPosition;

    while (true) {
      switch (swipeState) {
      case SwipeStateTypes.SST_IDLE:
        if (Input.GetMouseButtonDown(0)) {
          startPos = Input.mousePosition;
          Ray ray = Camera.main.ScreenPointToRay(startPos);
          RaycastHit[] hits = Physics.RaycastAll(ray);
          foreach (RaycastHit hit in hits) {
            if (hit.collider.gameObject == this.gameObject) {
              startPos = Camera.main.ScreenToViewportPoint (Input.mousePosition);
              startScrollerPos = cells.transform.localPosition;
              swipeState = SwipeStateTypes.SST_START_SWIPE;
              newDeltaMove = deltaMove = Vector3.zero;

              // Zero is replaced because the snap loop adds deltaTime * sensitivity / 2 to time
              // and would never end.
              if (swipeSensitivity == 0)
                swipeSensitivity = 1.0f;
            }
          }
        }
        break;
      case SwipeStateTypes.SST_START_SWIPE:
        endPos = Camera.main.ScreenToViewportPoint (Input.mousePosition);
        newDeltaMove = startPos - endPos;
        newDeltaMove.y = newDeltaMove.z = 0;

        // A release that moved less than 1% of the screen width counts as a tap.
        if(Input.GetMouseButtonUp(0) && Mathf.Abs(newDeltaMove.x) < 0.01f ) {
          swipeState = SwipeStateTypes.SST_CLICK;
          break;
        } else if (!screenRect.Contains (Input.mousePosition) || Input.GetMouseButtonUp(0)) {
          SoundsEventsPull.Instance.PublishPlaySound (SOUNDS_LIST.SL_SCROLL);
          Vector3 newPosition = cells.transform.localPosition;
          // The remainder keeps the sign of x, so subtracting it truncates toward zero to a cell
          // boundary, and then one more cell is added in the drag direction. With width 1.6,
          // dragging left to -2.0 gives baseX -0.4 and -1.6, then -3.2; dragging right to 2.0
          // gives 1.6, then 3.2.
          float baseX = newPosition.x % cellWidth;
          float newXPos = cells.transform.localPosition.x - baseX;
          float delta = startScrollerPos.x - cells.transform.localPosition.x;

          if (delta > 0) {
            if (baseX < 0) {
              newXPos -= cellWidth;
            }
          } else if (baseX > 0) {
            newXPos += cellWidth;
          } 
          Vector3 currentPosition = cells.transform.localPosition;
          Vector3 targetPosition = new Vector3 (newXPos, cells.transform.localPosition.y, cells.transform.localPosition.z);

          swipeState = SwipeStateTypes.SST_IDLE; //SET SWIPE FINISH
          float time = 0f;
          do {
            cells.transform.localPosition = Vector3.Lerp(currentPosition, targetPosition, curve.Evaluate(time));

            // With sensitivity 2 the snap takes about one second.
            time += Mathf.Clamp (Time.deltaTime * swipeSensitivity / 2.0f, 0, 1);
            yield return null;
            // A press during the snap resumes dragging from the current spot without a hit test,
            // and skips the selection step unless time had already reached 1.
            if (Input.GetMouseButtonDown(0)) { //NEW TOUCH
              startPos = Camera.main.ScreenToViewportPoint (Input.mousePosition);
              startScrollerPos = cells.transform.localPosition;
              swipeState = SwipeStateTypes.SST_START_SWIPE;
              newDeltaMove = deltaMove = Vector3.zero;
              break;
            }
          } while (time <= 1.05);

          // Only a completed snap commits the choice; the ring index has already moved as cells
          // crossed the Check triggers.
          if (time >= 1.0f) {
            ActivateAnimForCurrentModel ();
            MainControllerScript.Instance.currentPlayerUnitNum = GetCurrentCellNum ();
            selectionAnimator.SetTrigger ("select");
            GetDescriptionInfoForCurrentModel ();
          }

        } else if (newDeltaMove != deltaMove) {
          // Cells follow the pointer: dragging right by 0.25 of the screen with sensitivity 2
          // moves them 0.5 units right. Spin and the selection highlight are hidden during the
          // drag.
          DeactivateAnimForAllModels ();
          selectionAnimator.SetTrigger ("hide");
          deltaMove = newDeltaMove;
          deltaMove.x *= swipeSensitivity;
          cells.transform.localPosition = startScrollerPos - deltaMove;
        }
        break;
      case SwipeStateTypes.SST_CLICK:
        swipeState = SwipeStateTypes.SST_IDLE; //SET SWIPE FINISH
        break;
      }
      yield return null;
    }
  }
}
