using UnityEngine;


using UnityEngine.EventSystems;


public class Bullet : MonoBehaviour
{
	//these values can be modified as variables, and otherwise do not need to be modified.
	public float MuzzleVelocity = 250;
	public float destroyedTime = 3f;
	 
	private Vector3 initialVelocity;
	private Vector3 initialDirection;
		 // Use this for initialization
	void Start ()
	{
		 
		initialVelocity = transform.forward * MuzzleVelocity;
		initialDirection = transform.forward;
		 
		// Needs a Rigidbody on this object; velocity is set only once, then physics moves it.
		GetComponent<Rigidbody>().velocity=initialVelocity;
		transform.forward = initialVelocity.normalized;


		// Removed after destroyedTime seconds, whatever happens to it.
		Destroy (this.gameObject, destroyedTime);
	}
}
