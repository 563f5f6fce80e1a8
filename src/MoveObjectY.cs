using UnityEngine;

public class MoveObjectY : MonoBehaviour
{
    [SerializeField] private float range = 3f;
    [SerializeField] private float speed = 5f;

    private float startY;
    private float direction = 1f; // 1 = вверх, -1 = вниз

    void Start()
    {
        startY = transform.position.y;
    }

    void Update()
    {
        transform.Translate(Vector3.up * direction * speed * Time.deltaTime);

        // The object reverses outside the range from startY to startY + range, so it patrols above
        // its start.
        if (transform.position.y > startY + range)
        {
            direction = -1f;
        }
        else if (transform.position.y < startY)
        {
            direction = 1f;
        }
    }
}
