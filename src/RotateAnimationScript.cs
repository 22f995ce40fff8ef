using UnityEngine;

// Spins the block about axis at speed degrees a second
public class RotateAnimationScript : BlockAnimationScript {
  protected override void Animate () {
    transform.localRotation = Quaternion.Euler (startAngles + axis * (speed * elapsed));
  }
}
