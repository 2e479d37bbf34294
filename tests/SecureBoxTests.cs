/*
 * Tests the secure box and the falling platform. The first test checks that configureSecureBox's
 * Start copies to every border only the settings whose flag is on. The second sends a trigger to a
 * border whose flags are all off and to one whose flags are on, and checks the player's position,
 * velocity and rotation. The third checks a platform tagged WeightReact falling along the down of
 * the player standing on it.
 */
using UnityEngine;
using Xunit;
using static Level;

public class SecureBoxTests
{
    /// <summary>
    /// Returns the Teleport because configureSecureBox.borders holds Teleports; the border's Stoper
    /// and Stander are reached through GetComponent.
    /// </summary>
    private static Teleport Border(GameObject box)
    {
        GameObject border = new GameObject("Border");
        border.transform.SetParent(box.transform);
        border.AddComponent<Stoper>();
        border.AddComponent<Stander>();
        return border.AddComponent<Teleport>();
    }

    [Fact]
    public void StartCopiesOnlyTheSettingsWhoseFlagIsOnToEveryBorder()
    {
        GameObject box = new GameObject("SecureBox");
        configureSecureBox settings = box.AddComponent<configureSecureBox>();
        settings.borders = new[] { Border(box), Border(box) };
        // The box's own m_IsStoping stays false, so border 0 keeping true and border 1 keeping
        // false show that Start skips any setting whose flag is off.
        settings.borders[0].GetComponent<Stoper>().m_IsStoping = true;
        settings.m_IsTeleporting = true;
        settings.m_ApparitionPoint = new Vector3(1, 2, 3);
        settings.m_IsForcingToStand = true;
        settings.m_NewOrientation = new Vector3(0, 90, 0);

        box.SendMessage("Start");

        foreach (Teleport border in settings.borders)
        {
            Assert.True(border.m_IsTeleporting);
            Assert.Equal(new Vector3(1, 2, 3), border.m_ApparitionPoint);
            Assert.True(border.GetComponent<Stander>().m_IsForcingToStand);
            Assert.Equal(new Vector3(0, 90, 0), border.GetComponent<Stander>().m_NewOrientation);
        }
        Assert.True(settings.borders[0].GetComponent<Stoper>().m_IsStoping);
        Assert.False(settings.borders[1].GetComponent<Stoper>().m_IsStoping);
    }

    [Fact]
    public void ABodyEnteringABorderIsPutBackStoppedAndStoodUpOnlyByTheSettingsOn()
    {
        Level level = new Level().Start();
        Teleport on = Border(new GameObject("SecureBox")), off = Border(new GameObject("OtherBox"));
        on.m_IsTeleporting = true;
        on.m_ApparitionPoint = new Vector3(0, 1.5f, 0);
        on.GetComponent<Stoper>().m_IsStoping = true;
        on.GetComponent<Stander>().m_IsForcingToStand = true;
        on.GetComponent<Stander>().m_NewOrientation = new Vector3(0, 90, 0);
        level.player.transform.position = new Vector3(0, -50, 0);
        level.player.transform.rotation = Quaternion.Euler(0, 0, 90);
        level.body.velocity = new Vector3(0, -20, 0);

        // Every flag on this border defaults to false, so position, velocity and the up of (-1, 0,
        // 0) from Euler(0, 0, 90) all stay as set.
        off.gameObject.SendMessage("OnTriggerEnter", level.player.GetComponent<CapsuleCollider>());
        Near(new Vector3(0, -50, 0), level.player.transform.position);
        Near(new Vector3(0, -20, 0), level.body.velocity);
        Near(new Vector3(-1, 0, 0), level.player.transform.up);

        on.gameObject.SendMessage("OnTriggerEnter", level.player.GetComponent<CapsuleCollider>());
        Near(new Vector3(0, 1.5f, 0), level.player.transform.position);
        Near(Vector3.zero, level.body.velocity);
        Near(new Vector3(0, 90, 0), level.player.transform.eulerAngles);
    }

    [Fact]
    public void APlatformFallsAlongTheDownOfThePlayerStandingOnItFasterEachStep()
    {
        Level level = new Level();
        // The platform spans x 1.5..2.5, on the player's +x side, which is its down under Euler(0,
        // 0, 90). Alone has no body near it and must not move.
        GameObject platform = level.Box("Platform", new Vector3(2, 1.5f, 0), new Vector3(1, 4, 4));
        platform.tag = "WeightReact";
        platform.AddComponent<ReactPlat>();
        GameObject alone = level.Box("Alone", new Vector3(0, 1.5f, 10), new Vector3(4, 1, 4));
        alone.tag = "WeightReact";
        alone.AddComponent<ReactPlat>();
        level.player.transform.rotation = Quaternion.Euler(0, 0, 90);
        level.Start();

        // In step one the speed becomes g·dt and the platform moves g·dt·dt = gdt2. In step two
        // the speed is 2g·dt, adding 2gdt2 for 3gdt2 in all. The move shows in the first step
        // because Level lists the player before these boxes.
        float gdt2 = 9.81f * 0.02f * 0.02f;
        level.Steps(1);
        Near(new Vector3(2 + gdt2, 1.5f, 0), platform.transform.position);
        level.Steps(1);
        Near(new Vector3(2 + 3 * gdt2, 1.5f, 0), platform.transform.position);
        Near(new Vector3(0, 1.5f, 10), alone.transform.position);
    }
}
