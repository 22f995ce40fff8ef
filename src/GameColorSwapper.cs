/*
 * Cross-fades a fixed set of shared scene materials between palettes kept in parallel arrays,
 * where each array index is one palette. Beginning checks the back arrays, can rewind to palette
 * 0, cancels any running fade and starts a coroutine. The coroutine steps to the next palette,
 * wrapping from the last to the first, and blends every target material from the previous palette
 * to the new one over duration seconds. It then snaps all of them to the exact end values. The
 * edits are made on the Material objects themselves, so every renderer using them changes
 * together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameColorSwapper : MonoBehaviour
{
	[SerializeField]
	private Material mainBackMat;

	[SerializeField]
	private Material mainBackDecorMat;

	[SerializeField]
	private Material floorMat;

	[SerializeField]
	private Material playerMat;

	[SerializeField]
	private Material playerClearMat;

	[SerializeField]
	private Material block01Mat;

	[SerializeField]
	private Material block02Mat;

	[SerializeField]
	private Material block03Mat;

	[SerializeField]
	private Material block04Mat;

	[Header("Back and Decor")]

	[SerializeField]
	private Material[] backMatArr;

	[SerializeField]
	private Material[] backDecorMatArr;

	[SerializeField]
	private Material[] floorMatArr;

	[SerializeField]
	private Color[] playerColorArr;

	[Header("Blocks")]

	[SerializeField]
	private Material[] block01MatArr;

	[SerializeField]
	private Material[] block02MatArr;

	[SerializeField]
	private Material[] block03MatArr;

	[SerializeField]
	private Material[] block04MatArr;

	[SerializeField]
	private float duration = 5f;

	/// <summary>
	/// Index of the palette most recently faded to; prevItem is the one faded from.
	/// </summary>
	private int currentItem;
	private int prevItem;

	private static GameColorSwapper _instance;
	public static GameColorSwapper Instance {
		get { return _instance; }
	}

    void Awake()
    {  
        // The static accessor points at whichever instance woke last, and the first fade goes from
        // palette 0 to palette 1.
        _instance = this;
		currentItem = 0;
	}

	/// <summary>
	/// Copies every property of playerClearMat onto the player material, which removes the tint set
	/// by the fades.
	/// </summary>
	public void Reset()
	{
		playerMat.CopyPropertiesFromMaterial(playerClearMat);
	}

	public void Beginning(bool startIndex = false)
	{
		// Only the back and decor lengths are checked, but the floor, player colour and block
		// arrays are read with the same indexes, so each must be at least as long.
		if (backMatArr.Length != backDecorMatArr.Length || backMatArr.Length < 2)
		{
			print("Error GameColorSwapper.");
			return;
		}

		// After a rewind to 0, the fade that follows runs from palette 0 to palette 1, because the
		// coroutine advances the index first.
		if (startIndex)
		{
			currentItem = 0;
		}

		// Stopping the running fade keeps two coroutines from writing the same materials. The new
		// fade starts from the stored palette values, not from where the stopped fade was.
		StopAllCoroutines();
		StartCoroutine(TransitMaterialParams());
	}

	private IEnumerator TransitMaterialParams()
	{
		// With 4 palettes, currentItem 3 wraps to 0 with prevItem 3, and currentItem 1 becomes 2
		// with prevItem 1.
		if (currentItem >= (backMatArr.Length - 1))
		{
			currentItem = 0;
			prevItem = backMatArr.Length - 1;
		}
		else
		{
			++currentItem;
			prevItem = currentItem - 1;
		}

		Material startMat = backMatArr[prevItem];
		Material finishMat = backMatArr[currentItem];

		Material startDecorMat = backDecorMatArr[prevItem];
		Material finishDecorMat = backDecorMatArr[currentItem];

		Material startFloorMat = floorMatArr[prevItem];
		Material finishFloorMat = floorMatArr[currentItem];

		Color startPlayerColor = playerColorArr[prevItem];
		Color finishPlayerColor = playerColorArr[currentItem];

		Material startBlock01Mat = block01MatArr[prevItem];
		Material finishBlock01Mat = block01MatArr[currentItem];
		Material startBlock02Mat = block02MatArr[prevItem];
		Material finishBlock02Mat = block02MatArr[currentItem];
		Material startBlock03Mat = block03MatArr[prevItem];
		Material finishBlock03Mat = block03MatArr[currentItem];
		Material startBlock04Mat = block04MatArr[prevItem];
		Material finishBlock04Mat = block04MatArr[currentItem];

		// tm grows by deltaTime/duration, so with duration 5 it reaches 1 after about 5 seconds.
		// The loop exits before applying tm = 1, which is why the final values are set afterwards.
		for (float tm = 0f; tm < 1f; tm += Time.deltaTime / duration)
		{
			mainBackMat.Lerp(startMat, finishMat, tm);
			mainBackDecorMat.Lerp(startDecorMat, finishDecorMat, tm);

			floorMat.Lerp(startFloorMat, finishFloorMat, tm);
			// The player is tinted only through its _LightTint colour instead of through a
			// whole-material blend.
			playerMat.SetColor("_LightTint", Color.Lerp(startPlayerColor, finishPlayerColor, tm));

			block01Mat.Lerp(startBlock01Mat, finishBlock01Mat, tm);
			block02Mat.Lerp(startBlock02Mat, finishBlock02Mat, tm);
			block03Mat.Lerp(startBlock03Mat, finishBlock03Mat, tm);
			block04Mat.Lerp(startBlock04Mat, finishBlock04Mat, tm);

			yield return null;
		}

		// Final values
		mainBackMat.Lerp(startMat, finishMat, 1f);
		mainBackDecorMat.Lerp(startDecorMat, finishDecorMat, 1f);

		floorMat.Lerp(startFloorMat, finishFloorMat, 1f);
		playerMat.SetColor("_LightTint", finishPlayerColor);

		block01Mat.Lerp(startBlock01Mat, finishBlock01Mat, 1f);
		block02Mat.Lerp(startBlock02Mat, finishBlock02Mat, 1f);
		block03Mat.Lerp(startBlock03Mat, finishBlock03Mat, 1f);
		block04Mat.Lerp(startBlock04Mat, finishBlock04Mat, 1f);
	}
}
