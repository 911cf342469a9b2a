/*
 * An empty animator state behaviour whose name hides UnityEngine.Transform.
 */
using UnityEngine;

public class Transform : StateMachineBehaviour
{
}
