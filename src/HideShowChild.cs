/*
 * Flips the own active flag of each direct child, so visible children hide and hidden ones show.
 */
using UnityEngine;

public class HideShowChild : MonoBehaviour
{

    public void HSChild()
    {

        GameObject child;

        for (int i = 0; i < transform.childCount; i++)
        {
            child = transform.GetChild(i).gameObject;
            child.SetActive(!child.activeSelf);
        }
    }
}
