/*
 * Replaces the current arena with a fresh instance of a level prefab, moves the player and shadow
 * to that prefab's spawn points, and spawns a new shadow body there; the previous arena and body
 * are destroyed first so repeated loads do not pile up copies.
 */
using UnityEngine;

public class ArenaConstructor : MonoBehaviour
{
    [SerializeField] private Transform arenaRoot;
    [SerializeField] private Transform player;
    [SerializeField] private Transform shadow;
    
    [SerializeField] private GameObject shadowBodyPrefab;
    private GameObject currentShadowBody;
    private GameObject currentArena;

    public void LoadArena(ArenaData arenaData)
    {
        ClearArena();

        currentArena = Instantiate(
            arenaData.arenaPrefab,
            arenaRoot
        );

        // The arena prefab needs direct children named PlayerSpawn and ShadowSpawn, since Find
        // with a plain name only searches direct children and returns null when nothing matches,
        // which the lines below would then dereference.
        Transform playerSpawn = currentArena.transform.Find("PlayerSpawn");
        Transform shadowSpawn = currentArena.transform.Find("ShadowSpawn");

        Debug.Log("Arena = " + currentArena.transform.position);
        Debug.Log("PlayerSpawn = " + playerSpawn.position);
        Debug.Log("ShadowSpawn = " + shadowSpawn.position);

        player.position = playerSpawn.position;
        player.rotation = playerSpawn.rotation;

        shadow.position = shadowSpawn.position;
        shadow.rotation = shadowSpawn.rotation;

        currentShadowBody = Instantiate(
            shadowBodyPrefab,
            shadowSpawn.position,
            shadowSpawn.rotation
        );
    }
    
    private void ClearArena()
    {
        if (currentArena != null)
            Destroy(currentArena);

        if (currentShadowBody != null)
            Destroy(currentShadowBody);
    }
}
