/*
 * Gives Rigidbody2D an explosion push: a force along the line from the blast point to the body,
 * scaled down linearly as distance approaches the radius.
 */
using UnityEngine;

public static class Rigidbody2DExtension
{
    public static void AddExplosionForce(this Rigidbody2D body, float explosionForce, Vector3 explosionPosition, float explosionRadius)
    {
        var dir = body.transform.position - explosionPosition;
        // A distance of 2 with a radius of 8 gives a wearoff of 0.75.
        float wearoff = 1 - (dir.magnitude / explosionRadius);
        body.AddForce(dir.normalized * explosionForce * wearoff);
    }
    public static void AddExplosionForce(this Rigidbody2D body, float explosionForce, Vector3 explosionPosition, float explosionRadius, float upliftModifier)
    {
        var dir = body.transform.position - explosionPosition;
        float wearoff = 1 - (dir.magnitude / explosionRadius);
        Vector3 baseForce = dir.normalized * explosionForce * wearoff;
        body.AddForce(baseForce);

        // Uplift scales by upliftModifier over the radius rather than by distance. A modifier of 2
        // with a radius of 8 gives 0.75 of explosionForce straight up.
        float upliftWearoff = 1 - upliftModifier / explosionRadius;
        Vector3 upliftForce = Vector2.up * explosionForce * upliftWearoff;
        body.AddForce(upliftForce);
    }
}
