/*
 * At Awake, places the camera between the 1x2 and 3x4 marker positions, according to where the
 * screen's height/width ratio lies between asp1x2 and asp3x4.
 */
using UnityEngine;

public class MainCameraPosition : MonoBehaviour {

	[Header("3x4")]
	public GameObject pos3x4;

	[Header("1x2")]
	public GameObject pos1x2;

	public float asp3x4 = 0.75f;
	public float asp1x2 = 0.5f;

	void Awake()
	{
		float cAsp = (float)Screen.height / Screen.width;

		// At 1920x1080 the ratio is 0.5625, which gives aspT 0.25. Vector3.Lerp clamps t, so
		// ratios outside the range land on a marker.
		float aspT = (cAsp - asp1x2) / (asp3x4 - asp1x2);
		transform.localPosition = Vector3.Lerp(pos1x2.transform.position, pos3x4.transform.position, aspT);

	}

}
