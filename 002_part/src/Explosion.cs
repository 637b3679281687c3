/*
 * Sets up one firework burst when it spawns. It picks a random colour from explosionColors and
 * tints the glow and this renderer with it. It then either stays a single tinted burst or, when
 * isBasicExplosion is false, spawns trails copies of the trail prefab with random velocities,
 * passing them the colour through their Gravity component. With crackling on, a crackling effect
 * appears 0.65 s later and takes this renderer's current tint.
 */
using System;
using UnityEngine;

[Serializable]
public class Explosion : MonoBehaviour
{
    public Renderer glow;
    public Color[] explosionColors;
    public Transform trail;
    public int trails;
    public float trailVelocity;
    public bool useTrailColor;
    public bool isBasicExplosion;
    public bool explosionDetail;
    public bool crackling;
    public Transform cracklingEffect;

    public Explosion()
    {
        useTrailColor = true;
        isBasicExplosion = true;
    }

    public virtual System.Collections.IEnumerator Start()
    {
        if (audio)
        {
            // Each burst plays at a random pitch between 0.8 and 1.2.
            audio.pitch = UnityEngine.Random.Range(0.8f, 1.2f);
        }
        // explosionColors must not be empty; each colour is equally likely.
        var explosionColor = explosionColors[UnityEngine.Random.Range(0, explosionColors.Length)];
        if (glow)
            glow.material.SetColor("_TintColor", new Color(explosionColor.r, explosionColor.g, explosionColor.b, 0.1f));
        if (explosionDetail)
            renderer.material.SetColor("_TintColor", explosionColor);
        if (isBasicExplosion)
        {
            renderer.material.SetColor("_TintColor", explosionColor);
        }
        else
        {
            for (int i = 0; i < trails; i++)
            {
                var trailInstance = (Transform)Instantiate(trail, transform.position, transform.rotation);
                // A scene object named RocketLauncher must exist, or Find returns null and this
                // line throws.
                trailInstance.transform.parent = GameObject.Find("RocketLauncher").transform;
                if (useTrailColor)
                {
                    // Explosion sets the colour straight after Instantiate, before the copy's
                    // Start runs, so Gravity's Start applies this colour rather than white.
                    var gravity = trailInstance.gameObject.GetComponent("Gravity") as Gravity;
                    gravity.SetColor(explosionColor);
                }
                // Each axis is drawn on its own from -trailVelocity to trailVelocity, so
                // directions fill a cube rather than a sphere.
                var randomX = UnityEngine.Random.Range(-trailVelocity, trailVelocity);
                var randomY = UnityEngine.Random.Range(-trailVelocity, trailVelocity);
                var randomZ = UnityEngine.Random.Range(-trailVelocity, trailVelocity);
                trailInstance.rigidbody.velocity = new Vector3(randomX, randomY, randomZ);
            }
        }
        if (crackling)
        {
            yield return new WaitForSeconds(0.65f);
            var cracklingInstance = (Transform)Instantiate(cracklingEffect, transform.position, transform.rotation);
            cracklingInstance.renderer.material.SetColor("_TintColor", renderer.material.GetColor("_TintColor"));
        }
    }
}
