/*
 * Plays a death reaction on a body kept frozen otherwise: it unfreezes the body, aims and plays a
 * blood burst, knocks the body opposite the given direction with a random spin, lets it fall for
 * fallTime seconds, then freezes it and eases it back over returnTime to the pose captured in
 * Awake. Calling Play again restarts from the current pose.
 */
using System.Collections;
using UnityEngine;

public class PlayerDeathEffect : MonoBehaviour
{
    [SerializeField] private Rigidbody2D rb;
    [SerializeField] private ParticleSystem bloodParticles;

    [SerializeField] private float knockbackForce = 8f;
    [SerializeField] private float torque = 8f;

    [SerializeField] private float fallTime = 2f;
    [SerializeField] private float returnTime = 0.8f;
    
    private Vector3 startPosition;
    private Quaternion startRotation;

    private void Awake()
    {
        // The pose at Awake is the rest pose every sequence returns to, so the object has to start
        // where it should stand.
        startPosition = transform.position;
        startRotation = transform.rotation;

        rb.velocity = Vector2.zero;
        rb.angularVelocity = 0f;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
    }

    public void Play(Vector2 bulletDirection)
    {
        // Stopping earlier runs keeps two sequences from applying forces and lerps to the same
        // body at once.
        StopAllCoroutines();

        StartCoroutine(DeathRoutine(bulletDirection));
    }

    IEnumerator DeathRoutine(Vector2 bulletDirection)
    {
        // ===== Отдача телу =====
        rb.constraints = RigidbodyConstraints2D.None;
        rb.velocity = Vector2.zero;
        rb.angularVelocity = 0f;

        // ===== Кровь =====
        Vector3 fxPoint = transform.position + (Vector3)(bulletDirection.normalized * 0.3f);
        bloodParticles.transform.position = fxPoint;

        Vector2 particleDirection = -bulletDirection.normalized;
        float angle = Mathf.Atan2(particleDirection.y, particleDirection.x) * Mathf.Rad2Deg;
        bloodParticles.transform.rotation = Quaternion.Euler(0f, 0f, angle - 90f);

        bloodParticles.Play();
        bloodParticles.Play();
        bloodParticles.Play();

        rb.AddForce(-bulletDirection.normalized * knockbackForce, ForceMode2D.Impulse);
        rb.AddTorque(Random.Range(-torque, torque), ForceMode2D.Impulse);

        // ===== Падение =====
        yield return new WaitForSeconds(fallTime);

        rb.velocity = Vector2.zero;
        rb.angularVelocity = 0f;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;

        Vector3 fromPos = transform.position;
        Quaternion fromRot = transform.rotation;

        float t = 0;
        while (t < returnTime)
        {
            t += Time.deltaTime;
            // SmoothStep eases in and out and clamps its input, so t / returnTime passing 1 on the
            // last frame is harmless, and the assignment after the loop lands exactly on the rest
            // pose.
            float k = Mathf.SmoothStep(0, 1, t / returnTime);

            transform.position = Vector3.Lerp(fromPos, startPosition, k);
            transform.rotation = Quaternion.Slerp(fromRot, startRotation, k);

            yield return null;
        }

        transform.position = startPosition;
        transform.rotation = startRotation;

        rb.velocity = Vector2.zero;
        rb.angularVelocity = 0f;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
    }
}
