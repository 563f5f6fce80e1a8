/*
 * Owns round state and arena order: it loads arenas from the arenas array, sets the roundEnded
 * flag that stops aiming and shooting, and on a win or loss clears bullets and shows the result
 * screen, 2 seconds later on a loss while the death effect plays. NextLevel, RestartLevel and
 * RestartGame each reload an arena, refill ammo, reopen the round and block shooting for half a
 * second.
 */
using System.Collections;
using UnityEngine;

public class RoundManager : MonoBehaviour
{
    public static RoundManager Instance;
    
    [SerializeField] private MirrorGun mirrorGun;
    [SerializeField] private ArenaConstructor arenaConstructor;
    [SerializeField] private PlayerDeathEffect playerDeathEffect;

    [SerializeField] private ArenaData[] arenas;
    [SerializeField] private ResultUI resultUI;

    private int currentArena;

    public bool RoundEnded => roundEnded;
    private bool roundEnded;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {   
        arenaConstructor.LoadArena(arenas[currentArena]);
        mirrorGun.BlockForSeconds(.5f);
    }

    public void PlayerWin(Vector2 hitPoint, Vector2 direction)
    {
        // The roundEnded guard makes only the first outcome count, so a later hit in the same
        // round does nothing.
        if (roundEnded) return;
        roundEnded = true;
        mirrorGun.DestroyBullets();

        resultUI.ShowWin();
    }

    public void PlayerLose(Vector2 bulletDirection)
    {
        if (roundEnded) return;

        roundEnded = true;
        mirrorGun.DestroyBullets();

        playerDeathEffect.Play(bulletDirection);
        StartCoroutine(LoseRoutine());
    }

    private IEnumerator LoseRoutine()
    {
        yield return new WaitForSeconds(2f);
        resultUI.ShowLose();
    }

    public void NextLevel()
    {
        currentArena++;

        // Past the last arena the index stays out of range and the game-complete screen shows
        // instead of a new load.
        if (currentArena >= arenas.Length)
        {
            resultUI.ShowGameComplete();
            return;
        }

        resultUI.Hide();
        arenaConstructor.LoadArena(arenas[currentArena]);

        AmmoManager.Instance.ResetAmmo();
        roundEnded = false;
        
        mirrorGun.BlockForSeconds(.5f);
    }

    public void RestartGame()
    {
        currentArena = 0;

        resultUI.Hide();
        arenaConstructor.LoadArena(arenas[currentArena]);

        AmmoManager.Instance.ResetAmmo();
        roundEnded = false;

        mirrorGun.BlockForSeconds(.5f);
    }

    public void RestartLevel()
    {
        resultUI.Hide();
        arenaConstructor.LoadArena(arenas[currentArena]);

        AmmoManager.Instance.ResetAmmo();
        roundEnded = false;

        mirrorGun.BlockForSeconds(.5f);
    }
}
