// Stand-in for the Unity engine (not Unity): vectors, rotation and the number helpers the scripts call.
using System;

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;

    public Vector3(float _x, float _y, float _z)
    {
        x = _x;
        y = _y;
        z = _z;
    }

    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 up => new Vector3(0, 1, 0);
    public static Vector3 forward => new Vector3(0, 0, 1);
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

    public float this[int _axis]
    {
        get => _axis == 0 ? x : _axis == 1 ? y : z;
        set
        {
            if (_axis == 0) x = value;
            else if (_axis == 1) y = value;
            else z = value;
        }
    }

    public static Vector3 operator +(Vector3 _a, Vector3 _b) => new Vector3(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z);
    public static Vector3 operator -(Vector3 _a, Vector3 _b) => new Vector3(_a.x - _b.x, _a.y - _b.y, _a.z - _b.z);
    public static Vector3 operator *(Vector3 _a, float _factor) => new Vector3(_a.x * _factor, _a.y * _factor, _a.z * _factor);
    public static Vector3 operator /(Vector3 _a, float _divisor) => _a * (1 / _divisor);

    internal System.Numerics.Vector3 Numeric() => new System.Numerics.Vector3(x, y, z);
    internal static Vector3 From(System.Numerics.Vector3 _v) => new Vector3(_v.X, _v.Y, _v.Z);

    // Two decimals, and no "-0.00".
    public override string ToString() => $"({Show(x)}, {Show(y)}, {Show(z)})";
    private static string Show(float _value) => (Math.Round(_value, 2) + 0.0).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
}

/// <summary>
/// Only identity is offered here, whereas Unity's Quaternion also builds rotations from Euler
/// angles, axes and directions.
/// </summary>
public struct Quaternion
{
    internal System.Numerics.Quaternion value;

    public static Quaternion identity => new Quaternion { value = System.Numerics.Quaternion.Identity };
}

public static class Mathf
{
    public static float Clamp(float _value, float _min, float _max) => Math.Clamp(_value, _min, _max);
    public static float Lerp(float _a, float _b, float _t) => _a + (_b - _a) * Math.Clamp(_t, 0, 1);
}

public static class Random
{
    private static readonly System.Random source = new();

    public static int Range(int _min, int _max) => source.Next(_min, _max);
}
