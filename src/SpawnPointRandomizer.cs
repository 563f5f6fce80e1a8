/*
 * From the component's context menu in the editor, shifts each direct child by a random x and y
 * offset of up to offset units either way.
 */
using UnityEngine;

public class SpawnPointRandomizer : MonoBehaviour
{
    [SerializeField] private float offset = 0.4f;

    [ContextMenu("Randomize Points")]
    void RandomizePoints()
    {
        foreach (Transform child in transform)
        {
            Vector3 randomOffset = new Vector3(
                Random.Range(-offset, offset),
                Random.Range(-offset, offset),
                0
            );

            child.position += randomOffset;
        }
    }
}
