/*
 * Keeps the camera over the player after other updates, clamping x and y to set ranges and keeping
 * z. Example: player x 7 with minX 1 and maxX 5 gives camera x 5.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public UnityEngine.Transform playerPosition;

    public float maxY = 1;
    public float minY = 1;

    public float minX = 1;

    public float maxX = 1;

    void Start()
    {
        
    }

    void Update()
    {
       
    }

    void LateUpdate()
    {

        Vector3 ActualPosition = transform.position;

        if (playerPosition != null)
        {
            ActualPosition.x = Mathf.Clamp(playerPosition.position.x, minX, maxX);

            ActualPosition.y = Mathf.Clamp(playerPosition.position.y, minY, maxY);

            transform.position = ActualPosition;
        }

    }
}
