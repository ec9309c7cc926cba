/*
 * A health bar built on SimpleIndicator: value scales the fill sprite's x relative to its width at
 * Init, and the show and hide coroutines fade both sprites' alpha over anim_time.
 */
using UnityEngine;
using System.Collections;

public class HealthIndicator : SimpleIndicator
{
    public SpriteRenderer sr_fill;

    private Transform fill_trans;

    private float base_x_scale;
    private float x_scale;

    private Vector3 tmp_vect = Vector3.one;

    public override void Init()
    {
        // Guarded by inited, so base_x_scale is read from the untouched fill only once.
        if (inited) return;
        if (!gameObject.activeInHierarchy) gameObject.SetActive(true);
        fill_trans = sr_fill.transform;
        base_x_scale = fill_trans.localScale.x;
        x_scale = base_x_scale;
        inited = true;
    }
    public float value
    {
        get
        {
            return x_scale / base_x_scale;
        }
        set
        {
            // A value of 0.5 with a base scale of 2 gives an x of 1; y and z come from tmp_vect
            // and stay 1.
            x_scale = base_x_scale * value;
            tmp_vect.x = x_scale;
            fill_trans.localScale = tmp_vect;
        }
    }

    protected override IEnumerator cr_Show()
    {
        Color col = Color.white;

        float time = 0f;
        while (time < anim_time)
        {
            yield return null;
            time += Time.deltaTime;

            // Alpha rises from 0 towards 1 and is 0.5 halfway through anim_time.
            col.a = time / anim_time;

            sr_back.color = col;
            sr_fill.color = col;
        }
    }
    protected override IEnumerator cr_Hide()
    {
        Color col = Color.white;

        float time = anim_time;
        while (time > 0f)
        {
            yield return null;
            time -= Time.deltaTime;

            col.a = time / anim_time;

            sr_back.color = col;
            sr_fill.color = col;
        }
    }
}
