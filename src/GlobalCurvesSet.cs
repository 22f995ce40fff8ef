/*
 * Holds shared animation curves for other scripts through a static Instance. The first copy
 * survives scene loads, and any later copy destroys its own GameObject in Awake.
 */
using UnityEngine;

public class GlobalCurvesSet : MonoBehaviour
{
    public AnimationCurve CenteredCurve;
    public AnimationCurve NotCenteredCurve;
    public AnimationCurve CenteredDelayCurve;
    public AnimationCurve GameSpeedCurve;

    public AnimationCurve MainUnitEmergingCurve;


	private static bool isCreated = false;

	private static GlobalCurvesSet _instance = null;

	public static GlobalCurvesSet Instance { 
		get {
			return _instance;
		}
	}


	void Awake()
	{
		if (isCreated)
		{
			Destroy(gameObject);
			return;
		}

		isCreated = true;

		DontDestroyOnLoad(this.transform.gameObject);

		_instance = this;
	}
}
