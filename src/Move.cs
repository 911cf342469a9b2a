/*
 * Moves the object across the world XY plane at speed units per second, scaled by frame time, and
 * passes the squared step length to the animator's velocity parameter.
 */
using UnityEngine;
using UnityEngine.InputSystem;


[RequireComponent(typeof(Animator))]
public class Move : MonoBehaviour
{
	private Animator animator;

	void Awake()
    {
		animator = GetComponent<Animator>();
	}

	public float speed = 1f;

	public void MovePlayer(Vector2 moveInput)
	{
		Vector3 movement = new Vector3(moveInput.x, moveInput.y, 0) * speed * Time.deltaTime;
		
		animator.SetFloat("velocity", movement.sqrMagnitude);
		transform.Translate(movement, Space.World);
    }
	


}
