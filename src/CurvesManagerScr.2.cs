using UnityEngine;

/// <summary>
/// Tuning for one animated axis; ControlBase reads these values in percent of screen per second and
/// seconds of curve time.
/// </summary>
[System.Serializable]
public class CurveData
{
	public float duration = 1f;
	public float speed = 15f;
	public float curveSpeed = 3.75f;
	public float diff = 10f;
	public AnimationCurve curve = AnimationCurve.Linear(0, 0, 1, 1);
}

/// <summary>
/// Found at runtime by ControlBase.Update, which waits and does nothing to animate until one exists
/// in the scene.
/// </summary>
public class CurvesManagerScr : MonoBehaviour{
	
	
	public CurveData transX = new CurveData();
	public CurveData transY = new CurveData();
	
	public CurveData scaleX = new CurveData();
	public CurveData scaleY = new CurveData();
}
