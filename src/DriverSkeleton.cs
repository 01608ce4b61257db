/*
 * Applies per-species pose tweaks to a character's skeleton. DriverController picks the
 * DriverTranforms entries whose type equals DinoType and applies their scale to the whole object.
 * Each BoneTransform finds its joint by a fixed path under the root, then adds a position offset
 * and an extra Euler rotation to it. LateUpdate runs after all Update calls, and it looks the
 * bones up again and reapplies the offsets every frame, so a DinoType change made after Start
 * still takes effect.
 */
using UnityEngine;


[System.Serializable]
public class BoneTransform
{
    /// <summary>
    /// Paths are relative to the transform passed to initBoneTransform and are slash-separated, as
    /// Transform.Find expects.
    /// </summary>
    private const string pelvisBoneName = "root_J/pelvis_J";
    private const string chestBoneName = "root_J/pelvis_J/chest_J";
    private const string lHipBoneName = "root_J/pelvis_J/L_hip_J";
    private const string rHipBoneName = "root_J/pelvis_J/R_hip_J";
    private const string lShoulderBoneName = "root_J/pelvis_J/chest_J/L_shoulder_J";
    private const string rShoulderBoneName = "root_J/pelvis_J/chest_J/R_shoulder_J";

    public Vector3 position;
    public Vector3 rotation;
    public EBoneType type;
    private Transform localTransform;
    //	constructor
    public BoneTransform()
    {

    }

    /// <summary>
    /// Only the six listed types resolve a joint; any other type leaves localTransform unchanged,
    /// and Find yields null when the path is missing under the given root.
    /// </summary>
    public void initBoneTransform(Transform transform)
    {
        switch (type)
        {
            case EBoneType.eBoneType_pelvis:
                localTransform = transform.Find(pelvisBoneName);
                break;
            case EBoneType.eBoneType_Chest:
                localTransform = transform.Find(chestBoneName);
                break;
            case EBoneType.eBoneType_LHip:
                localTransform = transform.Find(lHipBoneName);
                break;
            case EBoneType.eBoneType_RHip:
                localTransform = transform.Find(rHipBoneName);
                break;
            case EBoneType.eBoneType_LShoulder:
                localTransform = transform.Find(lShoulderBoneName);
                break;
            case EBoneType.eBoneType_RShoulder:
                localTransform = transform.Find(rShoulderBoneName);
                break;
        }

    }

    /// <summary>
    /// The offset is added to whatever local position the joint has at this point in the frame, and
    /// the rotation is applied after the current one, in the joint's local frame.
    /// </summary>
    public void updateTransforms()
    {
        localTransform.localPosition += position;
        localTransform.localRotation = localTransform.localRotation * Quaternion.Euler(rotation);
    }
};

[System.Serializable]
public class DriverTranforms
{
    public BoneTransform[] joints;
    public DINOS type;
    public Vector3 scale;

    // constructor
    private DriverTranforms()
    {
        // Without this the scale would start at zero on every axis.
        scale.Set(1, 1, 1);
    }
};

public class DriverController : MonoBehaviour
{

    public DriverTranforms[] DinoTransforms;

    private DINOS dinoType;

    public DINOS DinoType
    {
        get { return dinoType; }
        set { dinoType = value; }
    }

    public CHARACTERS charType;

    // Use this for initialization
    void Start()
    {

        for (int i = 0; i < DinoTransforms.Length; ++i)
        {
            if (DinoTransforms[i].type == DinoType)
            {
                for (int j = 0; j < DinoTransforms[i].joints.Length; ++j)
                {
                    DinoTransforms[i].joints[j].initBoneTransform(transform);
                    // Scale is set inside the joint loop, so an entry with no joints leaves the
                    // scale untouched here; LateUpdate sets it regardless.
                    transform.localScale = DinoTransforms[i].scale;
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    void LateUpdate()
    {
        for (int i = 0; i < DinoTransforms.Length; ++i)
        {
            if (DinoTransforms[i].type == DinoType)
            {
                transform.localScale = DinoTransforms[i].scale;
                for (int j = 0; j < DinoTransforms[i].joints.Length; ++j)
                {
                    DinoTransforms[i].joints[j].initBoneTransform(transform);
                    DinoTransforms[i].joints[j].updateTransforms();
                }
            }
        }
    }
}
