/*
 * Spawn position marker drawn as a gizmo sphere; ItemHuntController assigns its level.
 */
using UnityEngine;

public class ItemSpawnPoint : MonoBehaviour
{
    public SpawnLevel spawnLevel;

    private void OnDrawGizmos()
    {
        Gizmos.DrawSphere(transform.position, 0.1f);
    }
}
