/*
 * A component whose virtual ball-collision hook does nothing until a subclass overrides it.
 */
using UnityEngine;

public class GameLogic : MonoBehaviour {

    /// <summary>
    /// 碰撞
    /// </summary>
	public virtual void OnBallCollisionEnter(Collider other) {
	}
}
