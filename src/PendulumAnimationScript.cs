using UnityEngine;

// Swings the block about axis, amplitude degrees either side
public class PendulumAnimationScript : BlockAnimationScript {
  protected override void Animate () {
    transform.localRotation = Quaternion.Euler (startAngles + axis * (amplitude * Mathf.Sin (elapsed * speed)));
  }
}
