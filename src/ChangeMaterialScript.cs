using UnityEngine;

public class ChangeMaterialScript : MonoBehaviour {
  public Renderer modelRenderer;
  public Material ownMaterial;
  public Material lockedMaterial;

  // A model that must be bought shows the locked material
  public void SetCurrenMaterial (bool needToBuy) {
    modelRenderer.material = needToBuy ? lockedMaterial : ownMaterial;
  }
}
