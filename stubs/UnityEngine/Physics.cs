// Stand-in for the Unity engine (not Unity): axis-aligned box physics for colliders, characters and rigidbodies.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Collider : Component
{
    public bool isTrigger;

    internal virtual Vector3 Middle => transform.position;
    internal virtual Vector3 Extents => Vector3.zero;
}

/// <summary>
/// Treated as an axis-aligned box that ignores the object's rotation, unlike Unity, whose box turns
/// with its transform.
/// </summary>
public class BoxCollider : Collider
{
    public Vector3 center;
    public Vector3 size = new Vector3(1, 1, 1);

    internal override Vector3 Middle => transform.position + center;
    internal override Vector3 Extents => size / 2;
}

/// <summary>
/// Handled as a box moved one axis at a time, with no slope limit or step offset, while Unity's
/// CharacterController is a capsule that slides and steps.
/// </summary>
public class CharacterController : Collider
{
    public float height = 2;
    public float radius = 0.5f;
    internal readonly HashSet<Collider> inside = new();

    internal override Vector3 Extents => new Vector3(radius, height / 2, radius);
    public Vector3 velocity { get; private set; }

    // Stops on each axis that would overlap a solid collider.
    public void Move(Vector3 _motion)
    {
        var start = transform.position;
        for (int axis = 0; axis < 3; axis++)
        {
            var step = Vector3.zero;
            step[axis] = _motion[axis];
            if (Physics.Blocking(this, step) is null)
            {
                transform.position += step;
            }
        }
        velocity = Time.deltaTime > 0 ? (transform.position - start) / Time.deltaTime : Vector3.zero;
    }
}

public class Rigidbody : Component
{
    public Vector3 velocity;
    public bool isKinematic;
    private Collider contact;

    // Falls by gravity; where it would overlap, it moves as far as it can, stops, and a new contact
    // gets one OnCollisionEnter.
    internal void Step(float _deltaTime)
    {
        velocity += Physics.gravity * _deltaTime;
        var box = GetComponent<Collider>();
        var step = velocity * _deltaTime;
        var other = Physics.Blocking(box, step);
        if (other is null)
        {
            transform.position += step;
        }
        else
        {
            var moved = Vector3.zero;
            for (int halving = 1; halving <= 10; halving++)
            {
                var part = step / (1 << halving);
                if (Physics.Blocking(box, moved + part) is null)
                {
                    moved += part;
                }
            }
            transform.position += moved;
            velocity = Vector3.zero;
            if (other != contact)
            {
                Engine.Message(gameObject, "OnCollisionEnter", new Collision());
            }
        }
        contact = other ?? (contact && Physics.Overlap(box, Vector3.zero, contact, 0.01f) ? contact : null);
    }
}

/// <summary>
/// Carries no data here; Unity's Collision gives the other collider, contacts and velocity.
/// </summary>
public class Collision
{
}

public struct Ray
{
    public Vector3 origin, direction;

    public Ray(Vector3 _origin, Vector3 _direction)
    {
        origin = _origin;
        direction = _direction.normalized;
    }
}

public struct RaycastHit
{
    public Collider collider;
}

public struct LayerMask
{
    public int value;

    public static implicit operator int(LayerMask _mask) => _mask.value;
    public static implicit operator LayerMask(int _value) => new LayerMask { value = _value };
}

public static class Physics
{
    public static Vector3 gravity = new Vector3(0, -9.81f, 0);

    private static Collider[] All => Object.FindObjectsOfType<Collider>();

    // The nearest box along the ray within the distance, ignoring a box the ray starts in.
    public static bool Raycast(Ray _ray, out RaycastHit _hit, float _maxDistance)
    {
        _hit = default;
        foreach (var box in All)
        {
            float near = 0, far = _maxDistance;
            bool inside = true;
            for (int axis = 0; axis < 3; axis++)
            {
                float offset = _ray.origin[axis] - box.Middle[axis], along = _ray.direction[axis], half = box.Extents[axis];
                inside &= Math.Abs(offset) < half;
                if (Math.Abs(along) < 1e-6f)
                {
                    far = Math.Abs(offset) < half ? far : -1;
                    continue;
                }
                float enter = (-half - offset) / along, leave = (half - offset) / along;
                near = Math.Max(near, Math.Min(enter, leave));
                far = Math.Min(far, Math.Max(enter, leave));
            }
            if (!inside && near <= far)
            {
                _hit.collider = box;
                _maxDistance = near;
            }
        }
        return _hit.collider is not null;
    }

    public static bool CheckSphere(Vector3 _position, float _radius, int _layerMask) => All.Any(box =>
    {
        float squared = 0;
        for (int axis = 0; axis < 3; axis++)
        {
            float outside = Math.Max(0, Math.Abs(_position[axis] - box.Middle[axis]) - box.Extents[axis]);
            squared += outside * outside;
        }
        return (_layerMask & (1 << box.gameObject.layer)) != 0 && squared < _radius * _radius;
    });

    // Overlap is strict: boxes that only touch don't overlap.
    internal static bool Overlap(Collider _a, Vector3 _offset, Collider _b, float _margin)
    {
        var gap = _a.Middle + _offset - _b.Middle;
        var reach = _a.Extents + _b.Extents;
        for (int axis = 0; axis < 3; axis++)
        {
            if (Math.Abs(gap[axis]) >= reach[axis] + _margin)
            {
                return false;
            }
        }
        return true;
    }

    internal static Collider Blocking(Collider _self, Vector3 _offset) =>
        All.FirstOrDefault(c => c != _self && !c.isTrigger && Overlap(_self, _offset, c, 0));

    internal static void Step()
    {
        foreach (var body in Object.FindObjectsOfType<Rigidbody>().Where(b => !b.isKinematic))
        {
            body.Step(Time.deltaTime);
        }
        var triggers = All.Where(c => c.isTrigger).ToArray();
        foreach (var character in Object.FindObjectsOfType<CharacterController>())
        {
            foreach (var trigger in triggers)
            {
                if (Overlap(character, Vector3.zero, trigger, 0))
                {
                    character.inside.Add(trigger);
                    // OnTriggerEnter is never sent in this stub, only Stay and Exit, while Unity
                    // sends OnTriggerEnter on the first overlapping step.
                    Engine.Message(character.gameObject, "OnTriggerStay", trigger);
                }
                else if (character.inside.Remove(trigger))
                {
                    Engine.Message(character.gameObject, "OnTriggerExit", trigger);
                }
            }
        }
    }
}
