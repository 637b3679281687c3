/*
 * Pushes a rocket with a constant force against drag that grows by 0.3 per second. After a random
 * delay between timeMin and timeMax, it spawns a random explosion prefab under the RocketLauncher
 * object and stops its own glow and particles.
 */
using System;
using UnityEngine;

[Serializable]
public class Rocket : MonoBehaviour
{
    public float force;
    public Transform smokeTrail;
    public float timeMin;
    public float timeMax;
    public Transform[] explosions;
    public Color[] colors;
    public ParticleEmitter glow;

    public virtual void Update()
    {
        rigidbody.drag = rigidbody.drag + 0.3f * Time.deltaTime;
        rigidbody.AddForce(0, force, 0);
    }

    public virtual System.Collections.IEnumerator Start()
    {
        renderer.material.SetColor("_TintColor", colors[UnityEngine.Random.Range(0, colors.Length)]);
        // The sound starts at a random point 0.5 to 3 s into the clip.
        audio.time = UnityEngine.Random.Range(0.5f, 3);
        yield return new WaitForSeconds(UnityEngine.Random.Range(timeMin, timeMax));
        var explosionInstance = (Transform)Instantiate(explosions[UnityEngine.Random.Range(0, explosions.Length)], transform.position, transform.rotation);
        explosionInstance.transform.parent = GameObject.Find("RocketLauncher").transform;
        if (glow)
            UnityEngine.Object.Destroy(glow.gameObject);
        particleEmitter.emit = false;
    }
}
