using UnityEngine;

public class MoveObjectY : MonoBehaviour
{
    [SerializeField] private float range = 3f;
    [SerializeField] private float speed = 5f;

    private float startX;
    private float direction = 1f; // 1 = вверх, -1 = вниз

    void Start()
    {
        startX = transform.position.y;
    }

    void Update()
    {
        transform.Translate(Vector3.up * direction * speed * Time.deltaTime);

        // startX holds the starting y. The object reverses outside the range from start to start +
        // range, so it patrols above its start.
        if (transform.position.y > startX + range)
        {
            direction = -1f;
        }
        else if (transform.position.y < startX)
        {
            direction = 1f;
        }
    }
}
