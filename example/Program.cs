// The start: plays the engine's part for a small level built in code, as its scene would hold it,
// and prints the player's state after each move.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

// Every object that gets Start and FixedUpdate, in order of addition. The platform is added before
// the player, so within one step its FixedUpdate runs before the player's.
List<GameObject> scene = new List<GameObject>();

// The collider is centred on position and spans the full size, so the ground fills y -0.5..0.5 and
// the wall z 10..11. AddComponent also registers the box in Physics.colliders, which Linecast
// searches.
GameObject Box(string name, Vector3 position, Vector3 size, string tag = "Untagged")
{
    GameObject box = new GameObject(name) { tag = tag };
    box.transform.position = position;
    box.AddComponent<BoxCollider>().size = size;
    scene.Add(box);
    return box;
}

// Sets an inspector value, private [SerializeField] fields included, as the engine's loader does.
void Set(object script, string field, object value) =>
    script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(script, value);

// A step is one FixedUpdate sent to each object in scene order. Scripts measure time only through
// Time.fixedDeltaTime (0.02).
void Steps(int count)
{
    for (int i = 0; i < count; i++)
        foreach (GameObject gameObject in scene)
            gameObject.SendMessage("FixedUpdate");
}

Box("Ground", new Vector3(0, 0, 0), new Vector3(20, 1, 20));
GameObject wall = Box("Wall", new Vector3(0, 5, 10.5f), new Vector3(20, 10, 1));
// The platform spans x 28..32, y 3..7 and z 10..11, off to the side of the wall. The tag is the
// one the falling-platform test also gives its platform.
GameObject platform = Box("Platform", new Vector3(30, 5, 10.5f), new Vector3(4, 4, 1), "WeightReact");
platform.AddComponent<ReactPlat>();

GameObject player = new GameObject("Player");
player.transform.position = new Vector3(0, 1.5f, 0);
Rigidbody body = player.AddComponent<Rigidbody>();
CapsuleCollider playerCollider = player.AddComponent<CapsuleCollider>();
player.AddComponent<AudioSource>();
ChanginRigidBody controller = player.AddComponent<ChanginRigidBody>();
GameObject camera = new GameObject("Camera");
// SetParent only records the child. The camera keeps its own rotation, so its localEulerAngles
// hold the pitch alone, without the player's yaw.
camera.transform.SetParent(player.transform);
controller.cam = camera.AddComponent<Camera>();
// The field is found by reflection; a misspelt name gives null from GetField, and SetValue then
// throws NullReferenceException.
Set(controller, "m_JumpSound", new AudioClip { name = "jump" });
Set(controller, "m_LandSound", new AudioClip { name = "land" });
controller.walkSpeed = 5;
controller.rotationSpeed = 2;
controller.jumpSpeed = new Vector3(0, 300, 0);
controller.m_PlaneChangeSpeed = 0.5f;
controller.m_RetourCameraSpeed = 0.2f;
scene.Add(player);

GameObject secureBox = new GameObject("SecureBox");
configureSecureBox boxSettings = secureBox.AddComponent<configureSecureBox>();
// Each border carries Teleport, Stoper and Stander, and the box refers to the border only through
// its Teleport.
boxSettings.borders = new Teleport[4];
for (int i = 0; i < boxSettings.borders.Length; i++)
{
    GameObject border = new GameObject("Border" + i);
    border.transform.SetParent(secureBox.transform);
    boxSettings.borders[i] = border.AddComponent<Teleport>();
    border.AddComponent<Stoper>();
    border.AddComponent<Stander>();
    scene.Add(border);
}
// These must be set before Start is sent, which is when configureSecureBox passes them to the
// borders (see the first test in SecureBoxTests).
boxSettings.m_IsTeleporting = true;
boxSettings.m_ApparitionPoint = new Vector3(0, 1.5f, 0);
boxSettings.m_IsStoping = true;
boxSettings.m_IsForcingToStand = true;
// Euler(0, 0, 0) is the identity, so a body that enters a border is set fully upright.
boxSettings.m_NewOrientation = Vector3.zero;
scene.Add(secureBox);

void Print(string what)
{
    // localEulerAngles.x runs 0..360, and looking up gives angles above 180. For example, 349
    // prints as 360 - 349 = 11 degrees up, while 10 prints as -10.
    float pitch = camera.transform.localEulerAngles.x;
    Console.WriteLine($"==> {what}: position {player.transform.position}, velocity {body.velocity}, up {player.transform.up}, " +
        $"camera pitch {(pitch > 180 ? 360 : 0) - pitch:F2}, platform {platform.transform.position}");
}

// Start goes out once to every object before any step. The border objects come before secureBox in
// the list, so they receive Start before the box does.
foreach (GameObject gameObject in scene)
    gameObject.SendMessage("Start");

// Axis values persist until they are set again, so each input is put back to 0 after its steps.
CrossPlatformInputManager.SetAxis("Vertical", 1);
Steps(10);
CrossPlatformInputManager.SetAxis("Vertical", 0);
Print("walked forward 10 steps");

controller.TryJump();
Steps(1);
Print("jumped");

CrossPlatformInputManager.SetAxis("Mouse Y", 1);
Steps(10);
CrossPlatformInputManager.SetAxis("Mouse Y", 0);
Print("looked up 10 steps");

// A press stays in the pressed set until GetButtonDown reads it once. The next FixedUpdate
// therefore still sees it, even though the button is already up.
CrossPlatformInputManager.SetButtonDown("Fire2");
CrossPlatformInputManager.SetButtonUp("Fire2");
Steps(11);
Print("camera recentred (Fire2)");

// The physics would carry the player to the wall, whose face stands at z = 10.
player.transform.position = new Vector3(0, 1.5f, 9.5f);
// There are two contacts on the wall's face at z = 10, with a normal pointing back at the player.
// The tests expect the player to turn onto a side from exactly this input.
player.SendMessage("OnCollisionEnter", new Collision
{
    gameObject = wall,
    contacts = new[]
    {
        new ContactPoint { point = new Vector3(0, 1, 10), normal = new Vector3(0, 0, -1) },
        new ContactPoint { point = new Vector3(0, 2, 10), normal = new Vector3(0, 0, -1) },
    },
});
Steps(26);
Print("turned onto the wall");

// The player stands on the platform that sticks out of the wall's plane.
player.transform.position = new Vector3(30, 5, 9.5f);
// This spot is 0.5 in front of the platform's face at z = 10. Once the player's up is (0, 0, -1),
// the platform lies under it.
Steps(10);
Print("stood on the platform");

// The player falls into a border of the secure box.
player.transform.position = new Vector3(0, -50, 0);
// The border has no collider, so the trigger message is sent by hand with the player's capsule.
// Teleport, Stoper and Stander each react, in the order they were added.
boxSettings.borders[0].gameObject.SendMessage("OnTriggerEnter", playerCollider);
Print("entered a border");
