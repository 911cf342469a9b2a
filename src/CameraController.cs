/*
 * Casts a fan of rays from the object every frame and kills any Player-tagged object that a ray
 * hits first. When the object has a Light2D, the fan's width and reach come from that light, so
 * detection follows the lit cone.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class CameraController : MonoBehaviour
{
    private Light2D Light; 
    private float VisionLength = 50f; 
    private float VisionAngle = 45f; 

    [SerializeField]
    private int RayCount = 10;

    private void Awake()
    {
        // The assignment inside the condition uses Unity's object-to-bool conversion. Without a
        // Light2D, the field defaults of 50 and 45 stay in use.
        if (Light = GetComponent<Light2D>())
        {
            VisionAngle = Light.pointLightInnerAngle - 1f;
            VisionLength = Light.pointLightOuterRadius - 0.5f;
        }
    }

    private void Update()
    {
        // The start angle works out to 90 minus half the fan. For example, 45° starts at 67.5°
        // with a 4.5° step, and the inclusive loop casts 11 rays ending at 112.5°, centred on
        // local up.
        float CurrentAngle = -(VisionAngle - 180f) / 2f;
        float AngleStep = VisionAngle / RayCount;

        for (int i = 0; i <= RayCount; i++)
        {
            float CalcAngle = CurrentAngle + AngleStep * i;
            
            Vector2 Dir = DirFromAngle(CalcAngle);
            
            RaycastHit2D hit = Physics2D.Raycast(transform.position, Dir, VisionLength);
            
            Debug.DrawRay(transform.position, Dir * VisionLength, Color.red);

            if (hit.collider != null && hit.collider.gameObject.tag == "Player")
            {
                hit.collider.gameObject.GetComponent<DeathAndRespawn>().Death();
            }
        }
    }

    private Vector2 DirFromAngle(float angle)
    {
        // Adding the object's z rotation turns the whole fan with the object. Then 0° points along
        // +x and 90° along +y.
        float CalcAngle = (angle + transform.eulerAngles.z) * Mathf.Deg2Rad;

        return new Vector2(Mathf.Cos(CalcAngle), Mathf.Sin(CalcAngle)); 
    }
}
