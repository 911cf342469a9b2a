using UnityEngine;

/// <summary>
/// Sits on the player: respawn points set RespawnPoint, and Death puts the player back there.
/// </summary>
public class DeathAndRespawn : MonoBehaviour
{
    public UnityEngine.Transform RespawnPoint;

    public void Death()
    {
        transform.position = RespawnPoint.position;
    }
}
