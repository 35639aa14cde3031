/*
 * Tests two helpers: a 2D explosion force that pushes a body away from the centre, weaker with
 * distance and gone at the radius, and the 2D look extensions, which set the z rotation toward or
 * away from a point or a transform.
 */
using UnityEngine;
using Xunit;

public class HelperTests : SceneTest
{
    [Fact]
    public void ExplosionPushesAwayFallingOffLinearlyToTheRadius()
    {
        var body = new GameObject("crate").AddComponent<Rigidbody2D>();
        body.transform.position = new Vector3(5, 0, 0);
        // At distance 5 with radius 10 the force is 100 × (1 − 5/10) = 50, so one fixed step adds
        // 50 × fixedDeltaTime to the velocity.
        ExplosionForce2D.AddExplosionForce(body, 100, new Vector3(0, 0, 0), 10);
        Assert.Equal(50 * Time.fixedDeltaTime, body.velocity.x, 4);
        Assert.Equal(0, body.velocity.y);

        // At distances 10 and 12 the body is at or past the radius, so the velocity keeps its
        // first value.
        foreach (var x in new[] { -10, -12 })
        {
            body.transform.position = new Vector3(x, 0, 0);
            ExplosionForce2D.AddExplosionForce(body, 100, new Vector3(0, 0, 0), 10);
        }
        Assert.Equal(50 * Time.fixedDeltaTime, body.velocity.x, 4);
    }

    [Fact]
    public void LookAt2DTurnsTowardAndLookAwayFrom2DAway()
    {
        var pointer = new GameObject("pointer").transform;
        var target = new GameObject("target").transform;
        target.position = new Vector3(0, 2, 0);
        pointer.LookAt2D(new Vector3(-1, 0, 0));
        Assert.Equal(180, pointer.rotation.eulerAngles.z, 3);
        pointer.LookAt2D(target);
        Assert.Equal(90, pointer.rotation.eulerAngles.z, 3);
        // Looking away from (0, 2) points straight down (270); looking away from (-1, 0) points
        // right (0).
        pointer.LookAwayFrom2D(target);
        Assert.Equal(270, pointer.rotation.eulerAngles.z, 3);
        pointer.LookAwayFrom2D(new Vector3(-1, 0, 0));
        Assert.Equal(0, pointer.rotation.eulerAngles.z, 3);
    }
}
