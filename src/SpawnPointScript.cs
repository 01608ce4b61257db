/*
 * Holds small scene components and helpers for a race. It has markers that carry side-path and
 * spawn-point data, a gizmo drawer for child transforms, and a Catmull-Rom spline built from a
 * path object's children. It also has a controller that moves its object along that spline or
 * orbits a target, and default settings for an on-screen message. SpawnPointScript's lane fields
 * are hidden in the Inspector because race setup writes them at runtime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SidePathTrigger : MonoBehaviour
{
	public int sidePathID = -1;				//id of the side path to apply enemy ai brain 
	public int sidePathNodeIndex= -1;		//path node index of the current side path to apply enemy ai brain
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}

public class SpawnPointScript : MonoBehaviour
{
	public int idNumber;
	public CHARACTER_CATEGORY category;
	public GameObject defaultPlayer;
	public GameObject defaultDino;
	[HideInInspector]
	public float distanceFromPath;
	[HideInInspector]
	public bool isLeftSideToPath = true;
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{	
		// Every child collider is switched off each frame, so a spawn marker never collides.
		foreach(Collider tempColli in gameObject.GetComponentsInChildren<Collider>())
		{
			tempColli.enabled = false;
		}
	}
}

public class DrawPoints : MonoBehaviour
{
	Transform[] transformer;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	void OnDrawGizmos()
	{
		// The list includes this object's own transform; each transform is drawn as a sphere of
		// radius 1.
		transformer = gameObject.GetComponentsInChildren<Transform>();
		
		foreach(Transform t in transformer)
		{
			Gizmos.DrawSphere(t.position, 1);
		} 
	}
	// Update is called once per frame
	void Update ()
	{
	
	}
}

public class Spline 
{
	private ArrayList positions = new ArrayList();
	Component[] waypoints;
	
	public Spline(GameObject path_object)
	{
		List<Component> components = new List<Component>( path_object.GetComponentsInChildren<Transform>() );
		// GetComponentsInChildren returns the path object itself first, so it is dropped;
		// waypoints are then ordered by name as strings, so point10 sorts before point2.
		components.RemoveAt(0);
		
		components.Sort(  delegate(Component a, Component b) { return a.name.CompareTo(b.name); }  ); 
		
		waypoints = components.ToArray();
		
		foreach ( Component c in waypoints )
		{
			c.gameObject.active = false;
			positions.Add( c.transform.position );
		}
		// Waypoints and the path object are deactivated after their positions are copied.
		path_object.active = false;
	}
	
	private int numPoints
	{
		get
		{
		    return positions.Count;
		}
	}
	
	public Vector3 GetPoint(int n)
	{
		return (Vector3) positions[n];
	}
	
	public Vector3 GetPosition(float spline_t)
	{
		// assuming evenly spaced points
		float delta_ts = 1.0f / (numPoints - 1);
		
		// Parameters are evenly spaced: with 5 points the step is 0.25, and t = 0.6 gives segment
		// 2 with u = 0.4, blending points 1 to 4. At least two points are needed.
		int start = (int) ( Mathf.Abs(spline_t) / delta_ts );
		
		// Clamping repeats the end points for the first and last segments.
		int i0 = Mathf.Clamp(start - 1, 0, numPoints - 1);
		int i1 = Mathf.Clamp(start    , 0, numPoints - 1);
		int i2 = Mathf.Clamp(start + 1, 0, numPoints - 1);
		int i3 = Mathf.Clamp(start + 2, 0, numPoints - 1);
		
		float u = (spline_t - delta_ts * start) / delta_ts;
		
		float u2 = u * u;
		float u3 = u2 * u;
		
		// Catmull-Rom basis weights, halved below, so the curve passes through each waypoint.
		float f0 =           -u3 + 2 * u2 - u; 
		float f1 =  3 * u3 - 5 * u2  + 2;
		float f2 = -3 * u3 + 4 * u2  + u;
		float f3 =      u3 -     u2;
		
		Vector3 ret_position = GetPoint(i0) * f0 + GetPoint(i1) * f1 + GetPoint(i2) * f2 + GetPoint(i3) * f3;
		
		ret_position *= 0.5f;
		return ret_position;
	}
}

public class SplineController: MonoBehaviour
{
	public float path_time = 15.0f;
	public float rotateSpeed = 30.0f;
	public float rotateDist = 10f;
	public float rotateHeight = 5f;
	private Spline spline;
	public float dt = 0.0f;
	public Transform target;
	public GameObject CameraPath;
	bool movingOnPath=false;
	bool endNodeReached=false;
	float tmpDt = 0;
	
	void Awake()
	{
		if(CameraPath != null)
		{
			spline = new Spline(CameraPath);
		}
	}
	
	// Use this for initialization
	void Start ()
	{		
		transform.rotation = Quaternion.identity;
	}	
	
	public void StartOnPath()
	{
		if(CameraPath != null)
		{
			//initialize poition and start moving
			movingOnPath = true;
			endNodeReached = false;
			transform.position = spline.GetPosition(0.0f);			
			// Faces along the curve by looking at the point one frame's worth of path time ahead.
			transform.LookAt(spline.GetPosition((Time.deltaTime) / path_time));
		}
	}
	public void MoveToStartPoint()
	{
		if(CameraPath != null)
		{
			//initialize poition
			transform.position = spline.GetPosition(0.0f);			
			transform.LookAt(spline.GetPosition((Time.deltaTime) / path_time));
		}
	}
	
	public bool isMovingOnPath()
	{
		return movingOnPath;
	}
	
	public bool isEndNodeReached()
	{
		return endNodeReached;
	}

	// Update is called once per frame
	void Update ()
	{
		if(movingOnPath == false && endNodeReached == false)
			return;
		
		if(target == null)
		{
			dt += Time.deltaTime;
			// Without a target the object follows the curve over path_time seconds, moving halfway
			// toward the curve point each frame.
			Vector3 curr_position = spline.GetPosition(dt / path_time);
			
			transform.position = Vector3.Lerp(transform.position, curr_position, 0.5f);	
		}
		else
		{
			// With a target the object orbits at rotateSpeed degrees per second, rotateDist behind
			// and rotateHeight above the target.
			tmpDt += rotateSpeed * Time.deltaTime;

			transform.rotation = Quaternion.identity;
			transform.Rotate(0.0f,tmpDt,0.0f);	
			transform.position = new Vector3(target.position.x,target.position.y+rotateHeight,target.position.z)
				+transform.forward*-rotateDist;
		}
		// After path_time seconds the timer restarts and the end is flagged; only the branch
		// without a target advances dt.
		if(dt > path_time)
		{
			dt = 0.0f;
			endNodeReached = true;
		}
	}
}

public class MessageProperties
{
	public int startFntSize;
	public int endFntSize;
	public float displayTime;
	public Rect displayRect;
	public string msg;
	
	public MessageProperties()
	{
		startFntSize = 1;
		endFntSize = 1;
		displayTime = 5.0f;
		// By default the message box sits at 45% of the screen width and height and is 100 by 100
		// pixels.
		displayRect.x = Screen.width*0.45f;
		displayRect.y = Screen.height*0.45f;
		displayRect.width = 100.0f;
		displayRect.height = 100.0f;
		msg = string.Empty;
	}
}
