/*
 * Keeps the camera at DistanceFromPoint from LookAtTransform while circling it about the world up
 * axis, and reports whether TimeToRotate seconds have passed since Initialize.
 */
using UnityEngine;

public class OrbitCamera : MonoBehaviour {
	public Transform LookAtTransform;
	public float DistanceFromPoint = 10f;
	public float RotationSpeed = 40f;
	public float HeightAboveGround = 2f;
	public float TimeToRotate = 8f;
	
	private float _StartTime;
	
	// Use this for initialization
	void Start ()
	{
		Initialize ();
	}
	
	public void Initialize ()
	{
		_StartTime = Time.time;
	}
	
	// Update is called once per at the end of a frame
	void LateUpdate () {
		if (LookAtTransform != null)
		{
		// Pulls or pushes the camera along its current direction from the target, so the distance
		// is restored before each rotation step.
		transform.position = LookAtTransform.position - (LookAtTransform.position - transform.position)
			.normalized * DistanceFromPoint;
		
		transform.LookAt (LookAtTransform.position + Vector3.up * HeightAboveGround);
		transform.RotateAround (LookAtTransform.position, Vector3.up, Time.deltaTime * RotationSpeed);
		}
	}
	
	public bool RotatingOnPath ()
	{
		// True for TimeToRotate seconds after Initialize. Calling Initialize again restarts the
		// window.
		if (_StartTime + TimeToRotate > Time.time) 
		{
			return true;
		}
	
		return false;
	}
}
