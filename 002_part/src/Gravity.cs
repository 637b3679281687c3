/*
 * Moves a spawned trail with a constant vertical force each frame. After time seconds the tint
 * fades toward black, drag grows and the force drops every frame, and the object destroys itself.
 * Its Smoke child is detached first so it outlives the trail.
 */
using System;
using UnityEngine;

[Serializable]
public class Gravity : MonoBehaviour
{
    public float force;
    public float time;
    public bool useColors;
    public float addForceAmount;
    private bool startDrag;
    private Color col = Color.white;
    private Color colBackup;

    public Gravity()
    {
        useColors = true;
        addForceAmount = 10;
    }

    public virtual void Update()
    {
        if (rigidbody)
            rigidbody.AddForce(0, force, 0);
        if (startDrag)
        {
            renderer.material.SetColor("_TintColor", Color.Lerp(renderer.material.GetColor("_TintColor"), Color.black, Time.deltaTime * 3.5f));
            rigidbody.drag = rigidbody.drag + 0.15f;
            force -= addForceAmount;
            // Only the red channel is tested, so a colour with little red is destroyed almost as
            // soon as fading begins.
            if (!(renderer.material.GetColor("_TintColor").r > 0.01f))
                UnityEngine.Object.Destroy(gameObject);
        }
    }

    public virtual System.Collections.IEnumerator Start()
    {
        if (useColors)
        {
            colBackup = col;
            renderer.material.SetColor("_TintColor", col);
        }
        yield return new WaitForSeconds(time);
        startDrag = true;
        var smoke = transform.Find("Smoke");
        smoke.parent = null;
        smoke.particleEmitter.emit = false;
    }

    /// <summary>
    /// The colour takes effect only if set before Start applies col; anything other than a boxed
    /// Color throws on the cast.
    /// </summary>
    public virtual void SetColor(object color)
    {
        col = (Color)color;
    }
}
