/*
 * Forwards input callbacks to the Menu on this object: vertical moves toggle the selection and the
 * button press activates it.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class MenuInputController : MonoBehaviour
{
    [SerializeField] private float DeadZone;
    public void OnUpDownJoystick (InputAction.CallbackContext context)
    {

        Vector2 p = context.ReadValue<Vector2>();

        // Ignores stick values within DeadZone.
        if(Mathf.Abs(p.y) > DeadZone)
        GetComponent<Menu>().ChangeSelectedButton();

    }

    public void OnUpDownCross(InputAction.CallbackContext context)
    {

        if (context.performed)
            GetComponent<Menu>().ChangeSelectedButton();

    }

    public void OnButtonPress(InputAction.CallbackContext context)
    {

        if (context.performed)
            GetComponent<Menu>().PressButton();

    }
}
