/*
 * Spike projectile with a trail particle that follows it; disableHit makes arrival simply destroy
 * it, with no HitByStone call.
 */
using UnityEngine;

public class SpikeFruitScr : FruitBase
{
    ParticleInstance fruitParticle;

    // Use this for initialization
    public override void Start()
    {
        base.Start();
        fruitParticle = SetupGame.setupGame.particleMgr.fruitParticle;
        fruitParticle.gObject.transform.position = transform.position;
        disableHit = true;
    }

    // Update is called once per frame
    public override void Update()
    {
        base.Update();
        // Grows by 0.25 per frame, not per second, capped at 60; from 30 that takes 120 frames.
        // The move in base.Update has already used the old speed.
        movingSpeed += 0.25f;
        if (movingSpeed > 60.0f)
        {
            movingSpeed = 60.0f;
        }
        fruitParticle.gObject.transform.position = transform.position;
    }

    public override void OnTriggerEnter(Collider col)
    {
        //hide the spiketail particle
        ParticleInstance spikeHitParticle = SetupGame.setupGame.particleMgr.sparkParticle;
        // The trail is parked at y = -100, and the spark is placed ten units ahead of the main
        // camera rather than at the hit point.
        fruitParticle.gObject.transform.position = new Vector3(0, -100, 0);
        spikeHitParticle.particle.transform.position = Camera.main.transform.position + Camera.main.transform.forward * 10;
        spikeHitParticle.particle.Play();

        if ( col != null)
        {
            Debug.Log ( col.name );
            DestroyObject(gameObject);
        }
    }
}
