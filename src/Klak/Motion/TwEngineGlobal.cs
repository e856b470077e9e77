/*
 * Provides tweening steps that depend on the frame rate only through Time.deltaTime and are meant
 * to be called once per frame. ETween eases a value toward a target: each call keeps a fraction
 * exp(-omega*dt) of the remaining gap. DTween uses a second-order update that pulls a value and
 * its velocity toward the target, so the caller must keep that velocity in a ref variable between
 * frames. The quaternion overload treats rotations as four-vectors and reuses the same update.
 */
using UnityEngine;
using Klak.Extension;

namespace Klak.Motion {

static class ETween
{
    public static float Step(float current, float target, float omega)
    {
        // Example: with omega 10 and dt 0.1, rate is about 0.368, so about 37% of the gap remains
        // after the step. With omega 0, rate is 1 and the value does not move.
        var rate = Mathf.Exp(-omega * Time.deltaTime);
        return Mathf.Lerp(target, current, rate);
    }

    public static float StepAngle(float current, float target, float omega)
    {
        var rate = Mathf.Exp(-omega * Time.deltaTime);
        // DeltaAngle gives the shortest signed difference. From 350 to 10 this is +20, not -340.
        // The result can leave 0..360: with rate 0.9 it is 10 - 18 = -8.
        var diff = Mathf.DeltaAngle(current, target);
        return target - diff * rate;
    }

    public static Vector3 Step(Vector3 current, Vector3 target, float omega)
    {
        var rate = Mathf.Exp(-omega * Time.deltaTime);
        return Vector3.Lerp(target, current, rate);
    }

    public static Quaternion Step(Quaternion current, Quaternion target, float omega)
    {
        if (current == target) return target;
        var rate = Mathf.Exp(-omega * Time.deltaTime);
        return Quaternion.Lerp(target, current, rate);
    }
}

// Second-order dynamics tweening engine
static class DTween
{
    public static float Step(float current, float target, ref float velocity, float omega)
    {
        var dt = Time.deltaTime;
        // This is an implicit damped-spring step. The velocity is pulled by omega squared times
        // the offset times dt, then divided by (1+omega*dt) squared. Example: omega 10, dt 0.1,
        // current 1, target 0 and velocity 0 give a = -10, b = 2, velocity -2.5 and a new value of
        // 0.75.
        var a = velocity - (current - target) * (omega * omega * dt);
        var b = 1 + omega * dt;
        velocity = a / (b * b);
        return current + velocity * dt;
    }

    public static Vector2 Step(Vector2 current, Vector2 target, ref Vector2 velocity, float omega)
    {
        var dt = Time.deltaTime;
        var a = velocity - (current - target) * (omega * omega * dt);
        var b = 1 + omega * dt;
        velocity = a / (b * b);
        return current + velocity * dt;
    }

    public static Vector3 Step(Vector3 current, Vector3 target, ref Vector3 velocity, float omega)
    {
        var dt = Time.deltaTime;
        var a = velocity - (current - target) * (omega * omega * dt);
        var b = 1 + omega * dt;
        velocity = a / (b * b);
        return current + velocity * dt;
    }

    public static Vector4 Step(Vector4 current, Vector4 target, ref Vector4 velocity, float omega)
    {
        var dt = Time.deltaTime;
        var a = velocity - (current - target) * (omega * omega * dt);
        var b = 1 + omega * dt;
        velocity = a / (b * b);
        return current + velocity * dt;
    }

    // We use velocity as angular velocity in this implementation. We can do this
    // because a uniform scaling of a quaternion is equivalent to multiplying the
    // rotation angle by a certain value.

    public static Quaternion Step(Quaternion current, Quaternion target, ref Vector4 velocity, float omega)
    {
        // The quaternions are handled as plain four-vectors so that the same spring math as the
        // Vector4 overload applies component by component.
        var qc = current.ToVector4();
        var qt = target.ToVector4();

        // Manually constructs the shortest path.
        if (Vector4.Dot(qc, qt) < 0) qt = -qt;

        var dt = Time.deltaTime;
        // The stored velocity stays in four-component quaternion space. Because qt may have been
        // negated, the pull acts toward the nearer of the two equal rotations.
        var vt = velocity - (qc - qt) * (omega * omega * dt);
        var b = 1 + omega * dt;
        velocity = vt / (b * b);

        // x = x_0+v*dt

        return (qc + velocity * dt).ToNormalizedQuaternion();
    }
}

} // namespace Klak.Motion
