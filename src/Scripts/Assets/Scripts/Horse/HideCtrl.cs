/*
 * Deactivates every object in hideGameObjects, together with all their children, when this
 * component wakes.
 */
using UnityEngine;

public class HideCtrl : MonoBehaviour
{
    public GameObject[] hideGameObjects;

    private void Awake()
    {
        for (int i = 0; i < this.hideGameObjects.Length; i++)
        {
            this.hideGameObjects[i].SetActiveRecursively(false);
        }
    }
}
