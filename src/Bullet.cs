/*
 * Moves a projectile under 2D physics and removes it once it drifts just outside the camera view
 * or after a set number of bounces; a hit on the opposing side ends the round through
 * RoundManager, a player bullet on the shadow as a win and a shadow bullet on the player as a
 * loss.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    [SerializeField] private float speed = 15f;
    [SerializeField] private int maxBounces = 5;
    [SerializeField] private AudioSource audioSource;

    [SerializeField] private AudioClip ricochetClip;

    private Camera mainCamera;
    private Rigidbody2D rb;
    private int bounceCount;
    public BulletOwner Owner;
    private MirrorGun mirrorGun; 

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        mirrorGun = FindObjectOfType<MirrorGun>();
        mainCamera = Camera.main;
    }

    private void Update()
    {
        Vector3 viewportPos = mainCamera.WorldToViewportPoint(transform.position);

        // The 0.1 margin past the 0 to 1 viewport range lets the bullet leave the screen slightly
        // before it is removed.
        if (viewportPos.x < -0.1f || viewportPos.x > 1.1f ||
            viewportPos.y < -0.1f || viewportPos.y > 1.1f)
        {
            Destroy(gameObject);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        Debug.Log($"{gameObject.name} столкнулся с {collision.gameObject.name}");

        if (Owner == BulletOwner.Player && collision.gameObject.CompareTag("Shadow"))
        {
            Mesh2DGlassBreaker shadowBreaker = collision.gameObject.GetComponent<Mesh2DGlassBreaker>();
            if (shadowBreaker != null)
                shadowBreaker.Break(collision.GetContact(0).point, rb.velocity.normalized);

            RoundManager.Instance.PlayerWin(collision.GetContact(0).point, rb.velocity.normalized);
            // Returning here skips the ricochet sound and bounce count, so a decisive hit never
            // counts as a bounce.
            return;
        }

        if (Owner == BulletOwner.Shadow && collision.gameObject.CompareTag("Player"))
        {
            RoundManager.Instance.PlayerLose(rb.velocity.normalized);
            return;
        }

        if (ricochetClip != null)
        {
            audioSource.PlayOneShot(ricochetClip);
        }

        // Any other collision counts as a bounce, including a bullet touching its own side; with
        // maxBounces 5 the fifth one destroys the bullet.
        bounceCount++;

        if (bounceCount >= maxBounces)
        {
            Destroy(gameObject);
        }
    }

    public void Launch(Vector2 direction, float speed)
    {
        rb.velocity = direction.normalized * speed;
    }
}
