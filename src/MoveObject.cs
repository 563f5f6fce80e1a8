/*
 * Slides the object along its local right axis at speed units per second, reversing when its x
 * leaves the span from its start x to start x plus range.
 */
using UnityEngine;

public class MoveObject : MonoBehaviour
{
    [SerializeField] private float range = 3f;
    [SerializeField] private float speed = 5f;

    private float startX;
    private float direction = 1f; // 1 = вправо, -1 = влево

    void Start()
    {
        startX = transform.position.x;
    }

    void Update()
    {
        transform.Translate(Vector3.right * direction * speed * Time.deltaTime);

        if (transform.position.x > startX + range)
        {
            direction = -1f;
        }
        else if (transform.position.x < startX)
        {
            direction = 1f;
        }
    }
}
