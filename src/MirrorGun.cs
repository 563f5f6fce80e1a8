/*
 * Runs the shooting loop: while the round is live and no block is active, it aims from the cursor,
 * shows a bouncing aim line while the left button is held, and on release fires a player bullet
 * plus a shadow bullet mirrored left to right and 1.2 times faster, spending one ammo. Only one
 * pair is in flight at a time; the gun re-arms once both bullets are gone, and if no ammo is left
 * then, the round is lost.
 */
using UnityEngine;

public class MirrorGun : MonoBehaviour
{
    [SerializeField] private Camera mainCamera;
    [SerializeField] private Transform playerShootPoint;
    [SerializeField] private Transform shadowShootPoint;
    [SerializeField] private Bullet playerBulletPrefab;
    [SerializeField] private Bullet shadowBulletPrefab;
    [SerializeField] private LayerMask wallMask;

    [SerializeField] private LineRenderer line;
    [SerializeField] private int maxBounces = 3;
    [SerializeField] private float maxDistance = 50f;
    [SerializeField] private float bulletSpeed = 15f;

    private bool _canShoot = true;

    private Bullet _playerBullet;
    private Bullet _shadowBullet;

    /// <summary>
    /// Time.time until which Update ignores all input; a 0.5 second block started at time 10 holds
    /// input until 10.5.
    /// </summary>
    private float blockShootUntil = 0f;

    public void BlockForSeconds(float seconds)
    {
        blockShootUntil = Time.time + seconds;
    }

    private void Update()
    {
        if (RoundManager.Instance.RoundEnded)
            return;

        if (Time.time < blockShootUntil)
            return;

        // Unity's overloaded null check makes a destroyed bullet compare equal to null, which is
        // how the end of a volley is detected.
        if (!_canShoot && _playerBullet == null && _shadowBullet == null)
        {
            if (!AmmoManager.Instance.CanShoot())
            {
                RoundManager.Instance.PlayerLose(Vector2.zero);
                return;
            }

            _canShoot = true;
        }

        Vector3 cursor = mainCamera.ScreenToWorldPoint(Input.mousePosition);
        cursor.z = 0;

        Vector2 direction = (cursor - playerShootPoint.position).normalized;

        Vector2 shadowDirection = new Vector2(-direction.x, direction.y);

        if (Input.GetMouseButtonUp(0) && _canShoot)
        {
            if (!AmmoManager.Instance.CanShoot()) return;

            _canShoot = false;

            Shoot(direction, shadowDirection);
            AmmoManager.Instance.UseAmmo();
        }

        if (Input.GetMouseButton(0))
        {
            DrawTrajectory(playerShootPoint.position, cursor);
        }
        else
        {
            line.positionCount = 0;
        }
    }

    private void DrawTrajectory(Vector2 start, Vector2 target)
    {
        var points = new System.Collections.Generic.List<Vector3>();
        points.Add(start);

        Vector2 direction = (target - start).normalized;
        Vector2 origin = start;

        for (int i = 0; i < maxBounces; i++)
        {
            RaycastHit2D hit = Physics2D.Raycast(origin, direction, maxDistance, wallMask);

            if (hit.collider == null)
            {
                points.Add(origin + direction * maxDistance);
                break;
            }

            points.Add(hit.point);

            direction = Vector2.Reflect(direction, hit.normal);
            // The ray restarts 0.01 units along the reflected direction so it does not hit the
            // same wall point again; the line has at most maxBounces + 1 points, fewer when a ray
            // reaches maxDistance without a hit.
            origin = hit.point + direction * 0.01f;
        }

        line.positionCount = points.Count;
        line.SetPositions(points.ToArray());
    }

    public void DestroyBullets()
    {
        if (_playerBullet != null)
            Destroy(_playerBullet.gameObject);
        if (_shadowBullet != null)
            Destroy(_shadowBullet.gameObject);
    }

    private void Shoot(Vector2 playerDirection, Vector2 shadowDirection)
    {
        _playerBullet = Instantiate(playerBulletPrefab, playerShootPoint.position, Quaternion.identity);
        _shadowBullet = Instantiate(shadowBulletPrefab, shadowShootPoint.position, Quaternion.identity);

        _playerBullet.Owner = BulletOwner.Player;
        _shadowBullet.Owner = BulletOwner.Shadow;

        _playerBullet.Launch(playerDirection, bulletSpeed);
        _shadowBullet.Launch(shadowDirection, bulletSpeed * 1.2f);
    }
}
