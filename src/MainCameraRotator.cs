/*
 * Turns the camera about its Y axis toward an angle mapped from an x position, easing along
 * RotateCurve. RotateMatching cancels any running turn and starts a new one from the current
 * rotation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainCameraRotator : MonoBehaviour
{
	public float minX = -4f;
	public float maxX = 4f;

	public float maxXAngle;
	public float minXAngle = 20f;

	public float slowdownFactor = 1f;

	public AnimationCurve RotateCurve;

	private Vector3 initRotation = Vector3.zero;

	private float rotCam;

	private static MainCameraRotator _instance;
	public static MainCameraRotator Instance {
		get { return _instance; }
	}

	void Awake()
	{  
		_instance = this;
		initRotation = transform.eulerAngles;
	}

	public void ResetRotation()
	{
		transform.eulerAngles = initRotation;
	}

	public void RotateMatching(float x, float rotationalSpeed)
	{
		StopAllCoroutines();
		StartCoroutine(RotateCamera(x, rotationalSpeed));
	}


	private IEnumerator RotateCamera(float x, float rotationalSpeed)
	{
		float xT = 0f;

		bool cicle = false;

		// x in minX..maxX maps to minXAngle..maxXAngle without clamping. With the defaults and
		// maxXAngle left at 0, x -4 gives 20, x 0 gives 10 and x 4 gives 0.
		rotCam = x.Remap(minX, maxX, minXAngle, maxXAngle);

		Vector3 startRotate = transform.rotation.eulerAngles;

		Vector3 newRotate = Vector3.zero;
		float diffRotate = rotCam - startRotate.y;
		
		while (true)
		{
			newRotate.y = diffRotate * RotateCurve.Evaluate(xT);

			transform.rotation = Quaternion.Euler(startRotate + newRotate);

			// A larger slowdownFactor stretches the turn; speed 1 with factor 2 takes about 2
			// seconds.
			xT += Time.deltaTime * rotationalSpeed / slowdownFactor;


			// The cicle flag lets the loop run one more pass with xT clamped to 1, so the last
			// frame sits exactly on the curve's end before the coroutine stops.
			if (cicle) break;

			if (xT >= 1f)
			{
				xT = 1f;
				cicle = true;
			}

			yield return null;
		}
	}
}
