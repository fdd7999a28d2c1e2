using UnityEngine;

public class ConstantSpin : MonoBehaviour
{
	public Vector3 Spin;
	Transform thisTransform;
	
	// Use this for initialization
	void Start ()
	{
		thisTransform = transform;
	}
	
	// Update is called once per frame
	void Update ()
	{
		
		// Spin is degrees per second per axis, scaled by frame time.
		thisTransform.Rotate(Spin.x * Time.deltaTime, Spin.y * Time.deltaTime, Spin.z * Time.deltaTime);
		
	}
}
