using UnityEngine;

public class DescriptionInfo : MonoBehaviour {
  public string UnitName;
  public string triggerName;        // Roll box animator trigger for this model
  public bool needToBuy;
  public string priceText;
}
