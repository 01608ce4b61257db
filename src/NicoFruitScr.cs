using UnityEngine;

/// <summary>
/// Projectile thrown by the Nico helper.
/// </summary>
public class NicoFruitScr : FruitBase
{

    // Use this for initialization
    public override void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    public override void Update()
    {
        base.Update();
    }
    public override void OnTriggerEnter(Collider col)
    {
        if (col != null)
        {
            Debug.Log(col.name);
            DestroyObject(gameObject);
        }
    }
}
