/*
 * Tests the player controller ChanginRigidBody, each on a new Level: they set input through
 * CrossPlatformInputManager, send Start and fixed steps, and check velocity, rotation, camera
 * pitch, the clip played and console output. Input, preferences and colliders are static and
 * shared by all tests, so each test starts from what the Level constructor resets. Most expected
 * numbers come from walkSpeed 5, rotationSpeed 2, jumpSpeed 300 and Time.fixedDeltaTime 0.02.
 */
using System;
using System.IO;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using static Level;

public class PlayerTests
{
    private static Collision Contact(GameObject wall, params Vector3[] points) =>
        new Collision { gameObject = wall, contacts = Array.ConvertAll(points, p => new ContactPoint { point = p }) };

    /// <summary>
    /// The yaw of 90 makes the front (1, 0, 0). The expected values fit adding (walkSpeed - speed)
    /// × 0.02 per step: 5 × 0.02 = 0.1, then 3 + 2 × 0.02 = 3.04, and nothing at 5.
    /// </summary>
    [Fact]
    public void WalkAddsVelocityAlongTheBodysFrontUntilWalkSpeed()
    {
        Level level = new Level().Start();
        level.controller.gravityIsPersonal = false;
        level.player.transform.rotation = Quaternion.Euler(0, 90, 0);
        CrossPlatformInputManager.SetAxis("Vertical", 1);

        level.Steps(1);
        Near(new Vector3(0.1f, 0, 0), level.body.velocity);
        level.body.velocity = new Vector3(3, 0, 0);
        level.Steps(1);
        Near(new Vector3(3.04f, 0, 0), level.body.velocity);
        level.body.velocity = new Vector3(5, 0, 0);
        level.Steps(1);
        Near(new Vector3(5, 0, 0), level.body.velocity);
    }

    [Fact]
    public void PersonalGravityPullsAlongTheBodysDownAndJumpHeldHalvesIt()
    {
        Level level = new Level();
        level.player.transform.rotation = Quaternion.Euler(0, 0, 90);
        // Euler(0, 0, 90) turns up into (-1, 0, 0), so down is +x. One step of gravity is 9.81 ×
        // 0.02 = 0.1962, and with Jump held the step adds half of that, 0.0981, giving 0.2943.
        level.Start().Steps(1);
        Near(new Vector3(0.1962f, 0, 0), level.body.velocity);

        CrossPlatformInputManager.SetButtonDown("Jump");
        level.Steps(1);
        Near(new Vector3(0.2943f, 0, 0), level.body.velocity);
    }

    [Fact]
    public void JumpWaitsForGroundThenAppliesOnceAndPlaysItsClip()
    {
        Level level = new Level();
        level.controller.gravityIsPersonal = false;
        level.player.transform.position = new Vector3(0, 10, 0);
        level.Start().Steps(1);
        level.controller.TryJump();
        level.Steps(1);
        Near(Vector3.zero, level.body.velocity);

        level.player.transform.position = new Vector3(0, 1.5f, 0);
        level.Steps(1);
        // 6 is jumpSpeed 300 × 0.02 / mass 1, the Force mode of AddRelativeForce. The next step
        // leaves it at 6, so the jump is applied once.
        Near(new Vector3(0, 6, 0), level.body.velocity);
        Assert.Same(level.jumpClip, level.audio.playing);
        level.Steps(1);
        Near(new Vector3(0, 6, 0), level.body.velocity);
    }

    [Fact]
    public void LookYawsTheBodyAndPitchesTheCameraWithin89Degrees()
    {
        Level level = new Level().Start();
        CrossPlatformInputManager.SetAxis("Mouse X", 1);
        level.Steps(1);
        // Mouse X 1 × rotationSpeed 2 gives 2 degrees of yaw on the body.
        Assert.Equal(2, level.player.transform.eulerAngles.y, 3);

        CrossPlatformInputManager.SetAxis("Mouse X", 0);
        CrossPlatformInputManager.SetAxis("Mouse Y", 50);
        level.Steps(2);
        // Each step pitches by Mouse Y × 2 = 100 degrees, clamped at 89. Up is negative, so -89
        // reads as 271, and -89 + 100 = 11 shows the clamp applies to the result of each step.
        Assert.Equal(271, level.cam.transform.localEulerAngles.x, 3);
        CrossPlatformInputManager.SetAxis("Mouse Y", -50);
        level.Steps(1);
        Assert.Equal(11, level.cam.transform.localEulerAngles.x, 3);
    }

    [Fact]
    public void Fire2BringsThePitchBackToLevelOverRetourCameraSpeed()
    {
        Level level = new Level().Start();
        CrossPlatformInputManager.SetAxis("Mouse Y", 10);
        level.Steps(1);
        CrossPlatformInputManager.SetAxis("Mouse Y", 0);
        CrossPlatformInputManager.SetButtonDown("Fire2");
        CrossPlatformInputManager.SetButtonUp("Fire2");

        // Mouse Y 10 leaves a pitch of -20. The expected -12 after three steps and 0 after six fit
        // 4 degrees a step, 20 degrees over five steps of 0.02 s, matching m_RetourCameraSpeed
        // 0.1.
        level.Steps(3);
        Assert.Equal(348, level.cam.transform.localEulerAngles.x, 3);
        level.Steps(3);
        Assert.Equal(0, level.cam.transform.localEulerAngles.x, 3);
    }

    [Fact]
    public void TwoContactsOnASideTurnTheBodyOntoTheWallAndWalkingFollowsIt()
    {
        Level level = new Level();
        GameObject wall = level.Box("Wall", new Vector3(0, 5, 10.5f), new Vector3(20, 10, 1));
        level.player.transform.position = new Vector3(0, 1.5f, 9.5f);
        level.Start();
        // A turn refused while airborne must not stop the next one.
        level.controller.isGrounded = false;
        level.player.SendMessage("OnCollisionEnter", Contact(new GameObject("Back"), new Vector3(0, 1, 9), new Vector3(0, 2, 9)));
        level.controller.isGrounded = true;
        level.player.SendMessage("OnCollisionEnter", Contact(wall, new Vector3(0, 1, 10), new Vector3(0, 2, 10)));

        // With m_PlaneChangeSpeed 0.1 the turn is still under way after three steps and done after
        // six.
        level.Steps(3);
        Assert.True(level.player.transform.up.z > -0.99f);
        level.Steps(3);
        Near(new Vector3(0, 0, -1), level.player.transform.up);
        Assert.True(level.controller.isGrounded);

        level.controller.gravityIsPersonal = false;
        level.body.velocity = Vector3.zero;
        CrossPlatformInputManager.SetAxis("Vertical", 1);
        // On the wall the body's front becomes +y, so one step of walking gives 5 × 0.02 = 0.1
        // upward.
        level.Steps(1);
        Near(new Vector3(0, 0.1f, 0), level.body.velocity);
    }

    [Fact]
    public void ContactsThatDoNotMakeOneSideTurnNothing()
    {
        Vector3 low = new Vector3(0, 1, 10), high = new Vector3(0, 2, 10);
        Vector3 Up(Action<Level> before, params Vector3[] points)
        {
            Level level = new Level();
            GameObject wall = level.Box("Wall", new Vector3(0, 5, 10.5f), new Vector3(20, 10, 1));
            level.player.transform.position = new Vector3(0, 1.5f, 9.5f);
            level.Start();
            before(level);
            level.player.SendMessage("OnCollisionEnter", Contact(wall, points));
            level.Steps(6);
            return level.player.transform.up;
        }

        // The cases are one contact, three contacts, two identical points, m_ReactToCollision off
        // and airborne; each must leave up unchanged.
        Near(Vector3.up, Up(l => { }, low));
        Near(Vector3.up, Up(l => { }, low, high, new Vector3(0, 3, 10)));
        Near(Vector3.up, Up(l => { }, low, low));
        Near(Vector3.up, Up(l => l.controller.m_ReactToCollision = false, low, high));
        Near(Vector3.up, Up(l => l.controller.isGrounded = false, low, high));
        // A wall to the right turns the body first; the one ahead is refused while that turn runs.
        Near(new Vector3(-1, 0, 0), Up(l => l.player.SendMessage("OnCollisionEnter",
            Contact(new GameObject("Side"), new Vector3(0.5f, 1, 9.5f), new Vector3(0.5f, 2, 9.5f))), low, high));
    }

    [Fact]
    public void GroundCheckKeepsTheBodyGroundedAndPlaysTheLandClipOnLanding()
    {
        Level level = new Level().Start();
        // The body is grounded from the first step, yet no land clip plays then, as the Null check
        // at 807 shows. The ground's top at y 0.5 lies under the player at 1.5.
        level.Steps(1);
        Assert.True(level.controller.isGrounded);

        level.player.transform.position = new Vector3(0, 10, 0);
        level.Steps(1);
        Assert.False(level.controller.isGrounded);
        Assert.Null(level.audio.playing);

        level.player.transform.position = new Vector3(0, 1.5f, 0);
        level.Steps(1);
        Assert.True(level.controller.isGrounded);
        Assert.Same(level.landClip, level.audio.playing);
    }

    [Fact]
    public void LookInversionIsSavedAndRestoredByTheNextPlayersStart()
    {
        Level first = new Level().Start();
        first.controller.InverseX();
        first.controller.InverseY();

        Level next = new Level().Start();
        CrossPlatformInputManager.SetAxis("Mouse X", 1);
        CrossPlatformInputManager.SetAxis("Mouse Y", 1);
        next.Steps(1);
        next.controller.InverseX();
        next.controller.InverseY();
        // A yaw of -2 reads as 358 and a pitch of +2 as 2, the reverse of 712's test, because
        // next's Start read the inversions saved by first.
        Assert.Equal(358, next.player.transform.eulerAngles.y, 3);
        Assert.Equal(2, next.cam.transform.localEulerAngles.x, 3);
    }

    [Fact]
    public void DevKeysPauseAndLog()
    {
        Level level = new Level().Start();
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        // Debug.Log and Debug.Break write to Console, so output is captured here. The finally
        // block restores the console even if a step throws.
        Console.SetOut(output);
        try
        {
            foreach (string button in new[] { "DevPause", "DevKey", "Retry" })
                CrossPlatformInputManager.SetButtonDown(button);
            level.Steps(1);
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("Debug.Break", output.ToString());
        Assert.Contains("DEV :", output.ToString());
        Assert.Contains("Check auto recenter for Retry", output.ToString());
    }
}
