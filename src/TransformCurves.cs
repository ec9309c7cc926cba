/*
 * Stores six AnimationCurves and samples them at time t: the position curves give a position
 * vector and the rotation curves give an Euler angle vector. Time and position_changing_type are
 * stored for callers to read; nothing here applies them.
 */
using UnityEngine;

public class TransformCurves : MonoBehaviour 
{
    public enum RelocationType { Translate, Position }
    public RelocationType position_changing_type = RelocationType.Translate;
    
    [SerializeField]
    private float time;
    public float Time { get { return time; }}

    [Header("Position")]
    [SerializeField]
    private AnimationCurve position_x;
    [SerializeField]
    private AnimationCurve position_y;
    [SerializeField]
    private AnimationCurve position_z;

    [Header("Rotation")]
    [SerializeField]
    private AnimationCurve rotation_x;
    [SerializeField]
    private AnimationCurve rotation_y;
    [SerializeField]
    private AnimationCurve rotation_z;

    public Vector3 GetPosition(float t)
    {
        return new Vector3(position_x.Evaluate(t), position_y.Evaluate(t), position_z.Evaluate(t));
    }

    public Vector3 GetRotation(float t)
    {
        return new Vector3(rotation_x.Evaluate(t), rotation_y.Evaluate(t), rotation_z.Evaluate(t));
    }


}
