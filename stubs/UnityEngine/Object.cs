// Stand-in for the Unity engine (not Unity): objects, components and transforms of the loaded scene.
using System;
using System.Collections.Generic;
using System.Linq;
using Q = System.Numerics.Quaternion;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;

    public virtual string name { get; set; }

    // A destroyed object compares equal to null, as in the engine.
    public static implicit operator bool(Object _object) => Alive(_object);
    public static bool operator ==(Object _a, Object _b) => Alive(_a) ? ReferenceEquals(_a, _b) : !Alive(_b);
    public static bool operator !=(Object _a, Object _b) => !(_a == _b);
    private static bool Alive(Object _object) => _object is not null && !_object.destroyed;

    internal Object Clone() => (Object)MemberwiseClone();

    /// <summary>
    /// Only a GameObject is destroyed in this stub; destroying a component does nothing, while
    /// Unity removes that component.
    /// </summary>
    public static void Destroy(Object _object)
    {
        if (_object is GameObject doomed)
        {
            Engine.doomed.Add(doomed);
        }
    }

    public static GameObject Instantiate(GameObject _original, Vector3 _position, Quaternion _rotation)
    {
        var copy = _original.Copy(null);
        copy.transform.position = _position;
        copy.transform.localRotation = _rotation.value;
        Engine.Activate(copy);
        return copy;
    }

    public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

    public static T[] FindObjectsOfType<T>() where T : Object =>
        Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
}

public class GameObject : Object
{
    internal readonly List<Component> components = new();
    public string tag = "Untagged";
    public int layer;

    public GameObject(string _name)
    {
        name = _name;
        transform = new Transform { gameObject = this };
        Engine.objects.Add(this);
    }

    public Transform transform { get; }
    public bool activeSelf { get; private set; } = true;
    public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

    /// <summary>
    /// Deactivating sends no OnDisable here, unlike Unity, which calls OnDisable on each behaviour
    /// that stops running.
    /// </summary>
    public void SetActive(bool _value)
    {
        bool was = activeInHierarchy;
        activeSelf = _value;
        if (!was && activeInHierarchy)
        {
            Engine.Activate(this);
        }
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        var added = new T { gameObject = this };
        components.Add(added);
        return added;
    }

    public static GameObject Find(string _name) => Engine.objects.FirstOrDefault(o => o.name == _name && o.activeInHierarchy);

    internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));

    internal GameObject Copy(Transform _parent)
    {
        var copy = new GameObject(_parent is null ? name + "(Clone)" : name) { tag = tag, layer = layer, activeSelf = activeSelf };
        copy.transform.parent = _parent;
        copy.transform.localPosition = transform.localPosition;
        copy.transform.localRotation = transform.localRotation;
        foreach (var part in components)
        {
            var clone = (Component)part.Clone();
            clone.gameObject = copy;
            copy.components.Add(clone);
        }
        foreach (var child in transform.children.ToArray())
        {
            child.gameObject.Copy(copy.transform);
        }
        return copy;
    }

    /// <summary>
    /// Sends OnDisable but never OnDestroy, while Unity calls OnDestroy on the behaviours of a
    /// destroyed object.
    /// </summary>
    internal void Kill()
    {
        foreach (var dead in Tree().ToArray())
        {
            foreach (var behaviour in dead.components.OfType<MonoBehaviour>().Where(Engine.Runs).ToArray())
            {
                Engine.Send(behaviour, "OnDisable");
            }
            dead.destroyed = true;
            dead.components.ForEach(c => c.destroyed = true);
            Engine.objects.Remove(dead);
        }
        transform.parent = null;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;

    public override string name
    {
        get => gameObject.name;
        set => gameObject.name = value;
    }

    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Behaviour : Component
{
    public bool enabled { get; set; } = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool awoken, started;
}

public class Transform : Component
{
    private Transform above;
    internal readonly List<Transform> children = new();
    internal Q localRotation = Q.Identity;
    public Vector3 localPosition;

    public Transform parent
    {
        get => above;
        set
        {
            above?.children.Remove(this);
            above = value;
            value?.children.Add(this);
        }
    }

    internal Q rotation => above is null ? localRotation : Q.Concatenate(localRotation, above.rotation);

    public Vector3 position
    {
        get => above is null ? localPosition : above.position + above.TransformDirection(localPosition);
        set => localPosition = above is null ? value : Vector3.From(System.Numerics.Vector3.Transform((value - above.position).Numeric(), Q.Inverse(above.rotation)));
    }

    public Vector3 forward => TransformDirection(Vector3.forward);

    // Degrees, applied in the engine's order: roll, then pitch, then yaw.
    public Vector3 localEulerAngles
    {
        set => localRotation = Q.CreateFromYawPitchRoll(value.y * Radians, value.x * Radians, value.z * Radians);
    }

    private const float Radians = MathF.PI / 180;

    public Vector3 TransformDirection(Vector3 _direction) => Vector3.From(System.Numerics.Vector3.Transform(_direction.Numeric(), rotation));

    public void Rotate(Vector3 _axis, float _angle) =>
        localRotation = Q.Concatenate(Q.CreateFromAxisAngle(_axis.normalized.Numeric(), _angle * Radians), localRotation);

    public Transform Find(string _path)
    {
        var found = this;
        foreach (var step in _path.Split('/'))
        {
            found = found?.children.FirstOrDefault(c => c.name == step);
        }
        return found;
    }
}

public class SerializeField : Attribute
{
}

/// <summary>
/// The type is ignored in this stub, whereas Unity adds the required component when this component
/// is added.
/// </summary>
public class RequireComponent : Attribute
{
    public RequireComponent(Type _type)
    {
    }
}
