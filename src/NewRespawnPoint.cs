using UnityEngine;

public class NewRespawnPoint : MonoBehaviour
{
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Entering the trigger makes this transform the player's respawn point, so the last point
    /// touched wins.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            if (other.GetComponent<DeathAndRespawn>() != null)
            {
                other.GetComponent<DeathAndRespawn>().RespawnPoint = transform;
            }
        }
    }
}
