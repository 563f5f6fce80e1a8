/*
 * Deactivates the assigned object when DisableObject is called.
 */
using UnityEngine;

public class CloseButton : MonoBehaviour
{
    [SerializeField] private GameObject closeObject;

    public void DisableObject()
    {
        closeObject.SetActive(false);
    }
}
