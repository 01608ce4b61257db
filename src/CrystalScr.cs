/*
 * Crystal pickup icon that keeps all collection, respawn and trigger setup from PickupIcon; its
 * own Start and Reset only forward to the base versions.
 */
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
public class CrystalScr : PickupIcon
{

    public bool RandomColor = true;
    public Color color = Color.red;
    private int colorNum;

    // Use this for initialization
    public override void Start()
    {
        base.Start();

        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
    }

    public override void Reset()
    {
        base.Reset();
    }
}
