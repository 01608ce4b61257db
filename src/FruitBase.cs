/*
 * Projectile that homes on a target each frame once HitTarget is called, and is destroyed on
 * arrival, on any trigger contact, or after lifeTime seconds.
 */
using UnityEngine;

public class FruitBase : MonoBehaviour
{

    public float movingSpeed = 60.0f;
    bool startMoving;
    Transform dino;
    Transform pickupObj;

    float lifeTime = 2.0f;

    protected bool disableHit;
    // Use this for initialization
    public virtual void Start()
    {

    }

    // Update is called once per frame
    public virtual void Update()
    {
        if (startMoving)
        {
            // Aims 1.5 units above the target's origin; at movingSpeed 60 and a 0.02 s frame the
            // step is 1.2 units.
            Vector3 dir = dino.position + new Vector3(0, 1.5f, 0) - transform.position;
            transform.position +=
                dir.normalized * movingSpeed * Time.deltaTime;

            // Arrival is measured to the target's origin, not the raised aim point. If the target
            // lacks a DinoAIController, the projectile keeps flying until its lifetime runs out.
            if (Vector3.Distance(transform.position, dino.position) < 2)
            {
                if (disableHit == false)
                {
                    DinoAIController dinoAI = dino.GetComponent<DinoAIController>();
                    if (dinoAI != null)
                    {
                        dinoAI.HitByStone( transform );
                        DestroyObject(gameObject);
                    }
                }
                else
                {
                    DestroyObject(gameObject);
                }
            }
        }
    }

    public virtual void HitTarget(Transform pickup, Transform target)
    {
        pickupObj = pickup;
        dino = target;
        startMoving = true;
        DestroyObject(gameObject, lifeTime);
    }

    public virtual void OnTriggerEnter(Collider col)
    {
        Debug.Log(col.name);
        if (col != null)
        {
            Debug.Log(col.name);
            DestroyObject(gameObject);
        }
    }

}
