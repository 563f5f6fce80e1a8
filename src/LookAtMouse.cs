/*
 * Each frame until the round ends, eases this object onto a circle of fixed radius around the
 * player center in the cursor's direction and turns it to face the cursor, then places a second
 * arm on a circle around the shadow center, mirrored left to right. Initialize lets other code
 * swap in the centers and shadow arm at run time.
 */
using UnityEngine;

public class LookAtMouse : MonoBehaviour
{
    [SerializeField] private float radius = 2f;

    public float smooth = 10f;

    [SerializeField] private Transform center;

    [SerializeField] private Transform cloneCenter;
    [SerializeField] private Transform cloneArm;

    private void Update()
    {
        if (RoundManager.Instance.RoundEnded)
            return;

        Vector3 mouseWorldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        // направление к мыши
        Vector2 dir = mouseWorldPos - center.position;

        // угол в радианах
        float angle = Mathf.Atan2(dir.y, dir.x);

        // точка по орбите
        Vector2 mirrorPos = (Vector2)center.position +
                            new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * radius;

        transform.position = Vector2.Lerp(
            transform.position,
            mirrorPos,
            smooth * Time.deltaTime
        );

        // поворот
        float rotationDegree = Mathf.Atan2(mouseWorldPos.y - transform.position.y,
        mouseWorldPos.x - transform.position.x) * Mathf.Rad2Deg;

        transform.rotation = Quaternion.Euler(0f, 0f, rotationDegree);

        // Negating only x mirrors across the vertical axis: a cursor up and to the right of the
        // player puts the shadow arm up and to the left of the shadow center.
        Vector2 cloneOffset = new Vector2(-dir.x, dir.y);

        float cloneAngle = Mathf.Atan2(cloneOffset.y, cloneOffset.x);

        Vector2 clonePos = (Vector2)cloneCenter.position +
            new Vector2(Mathf.Cos(cloneAngle), Mathf.Sin(cloneAngle)) * radius;

        cloneArm.position = Vector2.Lerp(
            cloneArm.position,
            clonePos,
            smooth * Time.deltaTime
        );

        cloneArm.rotation = Quaternion.Euler(0f, 0f, rotationDegree * -1);
    }

    public void Initialize(Transform playerCenter, Transform shadowCenter, Transform shadowArm)
    {
        center = playerCenter;
        cloneCenter = shadowCenter;
        cloneArm = shadowArm;
    }
}
