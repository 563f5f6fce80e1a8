/*
 * Counts the shots left in a round and shows them as bullet icons, dimming one per shot and
 * restoring all on reset; other scripts reach it through the static Instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class AmmoManager : MonoBehaviour
{
    public static AmmoManager Instance;

    [SerializeField] private Image[] bulletsUI;
    [SerializeField] private int maxAmmo = 3;

    private int currentAmmo;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        ResetAmmo();
    }

    public bool CanShoot()
    {
        return currentAmmo > 0;
    }

    public void UseAmmo()
    {
        // Decrementing first makes the new count the index of the icon to dim: from 3, the first
        // shot dims icon 2.
        currentAmmo--;
        
        if (currentAmmo >= 0)
        {
            Color color = bulletsUI[currentAmmo].color;
            color.a = 0.2f;
            bulletsUI[currentAmmo].color = color;
        }
    }

    public void ResetAmmo()
    {
        currentAmmo = maxAmmo;

        foreach (var bullet in bulletsUI)
        {
            Color color = bullet.color;
            color.a = 1f;
            bullet.color = color;
        }
    }
}
