using UnityEngine;

/// <summary>
/// One entry of RoundManager's arena list: the prefab that ArenaConstructor instantiates.
/// </summary>
[System.Serializable]
public class ArenaData
{
    public GameObject arenaPrefab;
}
