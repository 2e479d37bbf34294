using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

// The input, the preferences and the scene's colliders are shared by the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the engine's part for one test: a new scene with a ground box and a player whose inspector
/// values are set, then Start and fixed steps sent to every script.
/// </summary>
public class Level
{
    public readonly List<GameObject> objects = new List<GameObject>();
    public readonly GameObject player = new GameObject("Player");
    public readonly ChanginRigidBody controller;
    public readonly Rigidbody body;
    public readonly AudioSource audio;
    public readonly Camera cam;
    public readonly AudioClip jumpClip = new AudioClip { name = "jump" };
    public readonly AudioClip landClip = new AudioClip { name = "land" };

    public Level()
    {
        Physics.colliders.Clear();
        foreach (string axis in new[] { "Vertical", "Horizontal", "Mouse X", "Mouse Y" })
            CrossPlatformInputManager.SetAxis(axis, 0);
        foreach (string button in new[] { "Jump", "DevPause" })
            CrossPlatformInputManager.SetButtonUp(button);

        Box("Ground", new Vector3(0, 0, 0), new Vector3(20, 1, 20));
        player.transform.position = new Vector3(0, 1.5f, 0);
        body = player.AddComponent<Rigidbody>();
        player.AddComponent<CapsuleCollider>();
        audio = player.AddComponent<AudioSource>();
        controller = player.AddComponent<ChanginRigidBody>();
        cam = new GameObject("Camera").AddComponent<Camera>();
        controller.cam = cam;
        Set(controller, "m_JumpSound", jumpClip);
        Set(controller, "m_LandSound", landClip);
        controller.walkSpeed = 5;
        controller.rotationSpeed = 2;
        controller.jumpSpeed = new Vector3(0, 300, 0);
        controller.m_PlaneChangeSpeed = 0.1f;
        controller.m_RetourCameraSpeed = 0.1f;
        objects.Add(player);
    }

    public GameObject Box(string name, Vector3 position, Vector3 size)
    {
        GameObject box = new GameObject(name);
        box.transform.position = position;
        box.AddComponent<BoxCollider>().size = size;
        objects.Add(box);
        return box;
    }

    // Sets a private [SerializeField] field as the engine's loader does.
    public static void Set(object script, string field, object value) =>
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);

    public Level Start()
    {
        foreach (GameObject gameObject in objects)
            gameObject.SendMessage("Start");
        return this;
    }

    public void Steps(int count)
    {
        for (int i = 0; i < count; i++)
            foreach (GameObject gameObject in objects)
                gameObject.SendMessage("FixedUpdate");
    }

    public static void Near(Vector3 expected, Vector3 actual) =>
        Assert.True((expected - actual).magnitude < 1e-3f, $"expected {expected}, got {actual}");
}
