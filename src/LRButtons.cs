using UnityEngine;

/// <summary>
/// Exposes public left and right button callbacks; both return without acting.
/// </summary>
public class LRButtons : MonoBehaviour {

	public void lButtonPressed()
	{
	}

	public void rButtonPressed()
	{
	}
}
