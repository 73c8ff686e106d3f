// Stand-in for the Unity engine's Transform hierarchy (own code; the engine can't run here).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public enum Space
{
    World,
    Self
}

public class Transform : Component, IEnumerable
{
    internal Transform parentT;
    internal readonly List<Transform> children = new List<Transform>();
    Vector3 lp;
    Quaternion lr = Quaternion.identity;
    Vector3 ls = Vector3.one;

    public Vector3 localPosition { get { return lp; } set { lp = value; } }
    public Quaternion localRotation { get { return lr; } set { lr = value; } }
    public Vector3 localScale { get { return ls; } set { ls = value; } }
    public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }
    public Transform parent { get { return parentT; } set { SetParent(value, true); } }
    public Transform GetChild(int index) => children[index];

    public Transform root
    {
        get
        {
            var t = this;
            while (t.parentT != null)
            {
                t = t.parentT;
            }
            return t;
        }
    }

    public Vector3 position
    {
        get { return parentT == null ? lp : parentT.TransformPoint(lp); }
        set { lp = parentT == null ? value : parentT.InverseTransformPoint(value); }
    }

    public Quaternion rotation
    {
        get { return parentT == null ? lr : parentT.rotation * lr; }
        set { lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
    }

    public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
    public Vector3 lossyScale => parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls);

    public Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(lossyScale, point);

    public Vector3 InverseTransformPoint(Vector3 point) =>
        Divide(Quaternion.Inverse(rotation) * (point - position), lossyScale);

    internal static Vector3 Divide(Vector3 v, Vector3 s) =>
        new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);

    public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
    {
        var q = Quaternion.Euler(eulers);
        if (relativeTo == Space.Self)
        {
            lr = lr * q;
        }
        else
        {
            rotation = q * rotation;
        }
    }

    public void SetParent(Transform parent, bool worldPositionStays = true) => EngineHost.Reparent(this, parent, worldPositionStays);

    // A snapshot, so children may be destroyed or moved while looping.
    public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
}

/// <summary>
/// This stub adds none of Unity's RectTransform members, such as anchors, pivot or sizeDelta, so it
/// is a plain Transform here.
/// </summary>
public class RectTransform : Transform;
