using UnityEngine;

// Moves the block to and fro along axis, amplitude either side of its place
public class MoveAnimationScript : BlockAnimationScript {
  protected override void Animate () {
    transform.localPosition = startPosition + axis * (amplitude * Mathf.Sin (elapsed * speed));
  }
}
