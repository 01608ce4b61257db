/*
 * Spins the object about its vertical axis at rotateRate degrees per second with a fixed xRotate
 * tilt, and pauses while no camera renders it.
 */
using UnityEngine;

public class ObjectRotate : MonoBehaviour
{

    public float rotateRate = 45;
    private float yRotation = 5;
    public float xRotate = 275;

    // Update is called once per frame
    void Update()
    {
        yRotation = yRotation + rotateRate * Time.deltaTime;
        transform.eulerAngles = new Vector3(xRotate, yRotation, 0.0f);
    }

    public void OnBecameVisible()
    {
        enabled = true;
    }

    public void OnBecameInvisible()
    {
        enabled = false;
    }
}
