using UnityEngine;

public class DestroyParticles : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void LateUpdate()
    {
        // IsAlive is false only once emission stopped and all particles died.
        if (!particleSystem.IsAlive())
            Destroy(gameObject);
    }
}
