/*
 * Summarizes animation curves: CurveInfo stores a curve along with its value range and length.
 * CurvesManagerScr keeps four of them for translation and scale, computes their summaries in Start
 * and survives scene loads.
 */
using UnityEngine;


[System.Serializable]
public class CurveInfo
{
    public AnimationCurve curve = new AnimationCurve();
    public float max = 0;
    public float min = 0;
    public float diff = 0;
    public float duration = 0;
    public float curveSpeed = 60.0f;
    public float speed = 10.0f;

    /// <summary>
    /// For example, keys at (0, 2), (0.5, -1) and (1.5, 3) give min -1, max 3, diff 4 and duration
    /// 1.5, which is the time of the last key.
    /// </summary>
    public void RetrieveCurveInfo()
    {
        min = 1000.0f;
        max = -1000.0f;
        diff = 0.0f;
        for (int i = 0; i < curve.length; i++)
        {
            if (curve[i].value > max)
            {
                max = curve[i].value;
            }
            if (curve[i].value < min)
            {
                min = curve[i].value;
            }
        }
        // Only an empty curve leaves min above max. In that case all three values reset to zero
        // and duration keeps its previous value.
        if (min > max)
        {
            min = 0.0f;
            max = 0.0f;
            diff = 0.0f;
        }
        else
        {
            diff = Mathf.Abs(max - min);
        }
        if (curve.length > 0)
        {
            duration = curve[curve.length - 1].time;
        }
    }
}
public class CurvesManagerScr : MonoBehaviour
{

    public CurveInfo transX = new CurveInfo();
    public CurveInfo transY = new CurveInfo();
    public CurveInfo scaleX = new CurveInfo();
    public CurveInfo scaleY = new CurveInfo();
    
    public AnimationCurve BG_Curve = new AnimationCurve();
    public AnimationCurve star_Curve = new AnimationCurve();

    void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);
    }
    void Start()
    {
        transX.RetrieveCurveInfo();
        transY.RetrieveCurveInfo();
        scaleX.RetrieveCurveInfo();
        scaleY.RetrieveCurveInfo();
    }

    void Update()
    {

    }
}
