using UnityEngine;

// What the motions of a set's blocks share: the parameters that NextSet copies from a template
// block, and the place NextSet put the block, taken when the motion is enabled.
public abstract class BlockAnimationScript : MonoBehaviour {
  public Vector3 axis = Vector3.right;
  public float amplitude = 1.0f;
  public float speed = 1.0f;

  protected Vector3 startPosition;
  protected Vector3 startAngles;
  protected float elapsed;

  public BlockAnimationScript GetScriptParams () {
    return this;
  }

  public void SetScriptParams (BlockAnimationScript p) {
    axis = p.axis;
    amplitude = p.amplitude;
    speed = p.speed;
  }

  void OnEnable () {
    startPosition = transform.localPosition;
    startAngles = transform.localRotation.eulerAngles;
    elapsed = 0f;
  }

  void Update () {
    elapsed += Time.deltaTime;
    Animate ();
  }

  protected abstract void Animate ();
}
