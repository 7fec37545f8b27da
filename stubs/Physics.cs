// A plain stand-in for the Unity engine: vectors, rotations, bodies, the camera and sound, only as far
// as the game's scripts and the host in example/ call them. It detects no contacts and draws nothing.
using System;
using N = System.Numerics;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public float magnitude => MathF.Sqrt(x * x + y * y);
    public override string ToString() => $"({x:F2}, {y:F2})";
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 zero => new(0, 0);
    public static float Magnitude(Vector3 v) => MathF.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

// x, y, z, w; Euler turns about z, then x, then y, as System.Numerics' roll, pitch and yaw do.
public struct Quaternion
{
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    static Quaternion Of(N.Quaternion q) => new(q.X, q.Y, q.Z, q.W);
    N.Quaternion numeric => new(x, y, z, w);
    internal Quaternion normalized => Of(N.Quaternion.Normalize(numeric));
    public static Quaternion operator *(Quaternion a, Quaternion b) => Of(a.numeric * b.numeric);
    const float radian = MathF.PI / 180;
    public static Quaternion Euler(float x, float y, float z) =>
        Of(N.Quaternion.CreateFromYawPitchRoll(y * radian, x * radian, z * radian));

    // Turns (0, 0, 1) to dir, with up (0, 1, 0).
    public static Quaternion LookRotation(Vector3 dir)
    {
        var f = N.Vector3.Normalize(new N.Vector3(dir.x, dir.y, dir.z));
        var r = N.Vector3.Normalize(N.Vector3.Cross(N.Vector3.UnitY, f));
        var u = N.Vector3.Cross(f, r);
        return Of(N.Quaternion.CreateFromRotationMatrix(
            new N.Matrix4x4(r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1)));
    }

    // Each angle in [0, 360).
    public Vector3 eulerAngles => new(
        Degrees(MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))),
        Degrees(MathF.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y))),
        Degrees(MathF.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z))));

    static float Degrees(float radians) => (radians / radian % 360 + 360) % 360;
}

[Flags]
public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3 }

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float angularVelocity;
    public bool isKinematic;
    public RigidbodyConstraints2D constraints;

    // One physics step of mass 1.
    public void AddForce(Vector2 force)
    {
        velocity.x += force.x * 0.02f;
        velocity.y += force.y * 0.02f;
    }

    // Gravity, then the move; a frozen axis neither moves nor keeps speed.
    internal void Step(float dt)
    {
        velocity.y -= 9.81f * dt;
        if (constraints.HasFlag(RigidbodyConstraints2D.FreezePositionX)) velocity.x = 0;
        if (constraints.HasFlag(RigidbodyConstraints2D.FreezePositionY)) velocity.y = 0;
        transform.Translate(velocity.x * dt, velocity.y * dt, 0);
    }
}

// Holds its values only: it pushes nothing.
public class PointEffector2D : Behaviour
{
    public float forceMagnitude;
}

public class Collider2D : Behaviour { }

public class Collision2D
{
    public GameObject gameObject;
}

public static class Screen
{
    public static int width = 800, height = 600;
}

// Orthographic, half-height 5 units: 60 pixels a unit, (0, 0) at the bottom left.
public class Camera : Behaviour
{
    const float pixels = 60;
    public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

    public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position +
        new Vector3((p.x - Screen.width / 2f) / pixels, (p.y - Screen.height / 2f) / pixels, p.z);

    public Vector3 WorldToScreenPoint(Vector3 p)
    {
        var d = p - transform.position;
        return new(d.x * pixels + Screen.width / 2f, d.y * pixels + Screen.height / 2f, d.z);
    }
}

// A blank placeholder with a name.
public class AudioClip : Object { }

// The speaker's stand-in writes one line naming the clip.
public class AudioSource : Behaviour
{
    public AudioClip clip;
    public bool isPlaying;

    public void Play()
    {
        isPlaying = true;
        Console.WriteLine("sound: " + clip?.name);
    }

    public void PlayDelayed(float delay) => Engine.After(delay, this, Play);
}
