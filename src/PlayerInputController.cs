/*
 * Routes player input to movement and mask colour. OnMove stores the stick value, and FixedUpdate
 * passes it to Move on each physics tick. The four colour callbacks call MaskManager.SetMask.
 * PlayerAlive gates both movement and colour changes, so clearing it freezes control.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerInputController : MonoBehaviour
{
    private Move playerComponent;

    /// <summary>
    /// Holds the latest stick value; it is reapplied every physics tick until a new value arrives.
    /// </summary>
    Vector2 moveInput;

    public bool PlayerAlive = true;

    public void OnMove(InputAction.CallbackContext context)
    {

        moveInput = context.ReadValue<Vector2>();

    }

    private void Awake()
    {

        // Cached once; if Move is missing, FixedUpdate skips movement.
        playerComponent = GetComponent<Move>();

    }
        

    public void OnColorChangeBlue(InputAction.CallbackContext context)
    {
        // Checking performed makes each press change the mask once, not again on started or
        // canceled.
        if (context.performed && PlayerAlive)
        {
            GetComponent<MaskManager>().SetMask(MaskColors.Blue);
        }
    }
    public void OnColorChangeRed(InputAction.CallbackContext context)
    {
        if (context.performed && PlayerAlive)
        {
            GetComponent<MaskManager>().SetMask(MaskColors.Red);
        }
    }
    public void OnColorChangeGreen(InputAction.CallbackContext context)
    {
        if (context.performed && PlayerAlive)
        {
            GetComponent<MaskManager>().SetMask(MaskColors.Green);
        }
    }
    public void OnColorClear(InputAction.CallbackContext context)
    {
        if (context.performed && PlayerAlive)
        {
            GetComponent<MaskManager>().SetMask(MaskColors.None);
        }
    }

    private void FixedUpdate()
    {
        if(playerComponent != null && PlayerAlive)
        {

            playerComponent.MovePlayer(moveInput);

        }

    }


}
