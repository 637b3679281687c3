/*
 * Plays a looping flipbook from a sprite-sheet texture and fades its tint over the same loop.
 * Update turns the elapsed AnimTime into a cell index, moves the texture window to that cell, then
 * blends between the first two emitColor entries at the loop's phase.
 */
using System;
using UnityEngine;

[Serializable]
public class Firework_anim : MonoBehaviour
{
    public int colCount;
    public int rowCount;
    public int rowNumber;
    public int colNumber;
    public int totalCells;
    public int fps;
    public Vector2 offset;
    private int index;
    public bool AnimationColor;
    public AnimationCurve ColorAnim;
    public AnimationCurve AlphaAnim;
    public Color[] emitColor;
    private float AnimTime;
    private float AnimLength;

    public Firework_anim()
    {
        colCount = 8;
        rowCount = 4;
        totalCells = 32;
        fps = 15;
        ColorAnim = new AnimationCurve(new Keyframe[]{new Keyframe(0, 0), new Keyframe(1, 1)});
        AlphaAnim = new AnimationCurve(new Keyframe[]{new Keyframe(0, 0), new Keyframe(1, 1)});
    }

    public virtual void Start()
    {
        // This is the loop length in seconds; the defaults of 32 cells at 15 fps give about 2.13
        // s.
        AnimLength = 1.0f * totalCells / fps;
    }

    public virtual void Update()
    {
        AnimTime += Time.deltaTime;
        index = (int)(AnimTime * fps);
        // This wraps the frame count back to the first cell: at 2.5 s, 2.5 * 15 gives 37, and 37 %
        // 32 gives cell 5.
        index %= totalCells;
        SetSpriteAnimation();
        SetColorAnimation();
    }

    public virtual void SetSpriteAnimation()
    {
        var size = new Vector2(1.0f / colCount, 1.0f / rowCount);
        var u = index % colCount;
        var v = index / colCount;
        // UV origin is bottom-left, so rows count down from the top. With the 8x4 defaults, cell 5
        // gives u=5, v=0 and an offset of (0.625, 0.75) when colNumber and rowNumber are 0.
        offset = new Vector2((u + colNumber) * size.x, 1.0f - size.y - (v + rowNumber) * size.y);
        renderer.material.SetTextureOffset("_MainTex", offset);
        renderer.material.SetTextureScale("_MainTex", size);
    }

    public virtual void SetColorAnimation()
    {
        // emitColor needs at least two entries; the phase runs from 0 to 1 over AnimLength and
        // drives ColorAnim for RGB and AlphaAnim for alpha.
        renderer.material.SetColor("_TintColor", new Vector4(Mathf.Lerp(emitColor[0].r, emitColor[1].r, ColorAnim.Evaluate(Mathf.Repeat(AnimTime / AnimLength, 1))), Mathf.Lerp(emitColor[0].g, emitColor[1].g, ColorAnim.Evaluate(Mathf.Repeat(AnimTime / AnimLength, 1))), Mathf.Lerp(emitColor[0].b, emitColor[1].b, ColorAnim.Evaluate(Mathf.Repeat(AnimTime / AnimLength, 1))), Mathf.Lerp(0, 1, AlphaAnim.Evaluate(Mathf.Repeat(AnimTime / AnimLength, 1)))));
    }
}
