/*
 * Holds the tuning for one animated axis: how long the curve runs, the two linear speeds, the
 * distance at which the curve takes over, and the curve itself.
 */
using UnityEngine;

[System.Serializable]
public class CurveData
{
	public float duration = 1f;
	public float speed = 15f;
	public float curveSpeed = 3.75f;
	public float diff = 10f;
	public AnimationCurve curve = AnimationCurve.Linear(0, 0, 1, 1);
}
