/*
 * Logs a message when the object it is on is destroyed.
 */
using UnityEngine;

public class TestShadow : MonoBehaviour
{
    private void OnDestroy()
    {
        Debug.Log("SHADOW DESTROYED");
    }
}
