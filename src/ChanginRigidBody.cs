/*
 * Drives a first-person character on a Rigidbody whose gravity, movement and jumps are applied in
 * its own local frame, so the body can walk on any face of a level. Each FixedUpdate first
 * refreshes isGrounded with a line cast along local down. MyFixedInputs then reads input, applies
 * forces, and turns the body and camera. Last, it advances two timed interpolations: a body
 * rotation started by InitierRotationPlan and a camera pitch reset started by
 * InitierChangementDirectionCamera. OnCollisionEnter starts a 90 degree body turn when a two-point
 * contact lies straight along one horizontal axis of the body. Mouse inversion signs persist
 * through PlayerPrefs.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

[RequireComponent(typeof(Rigidbody))]
public class ChanginRigidBody : MonoBehaviour
{
    /// <summary>
    /// Gravity added every physics step as a relative force, so it pulls along the body's local
    /// axes rather than world axes; it starts from Physics.gravity.
    /// </summary>
    public Vector3 personalGravity = Physics.gravity;
    public bool gravityIsPersonal = true;
    /// <summary>
    /// Written by IsGrounded every physics step; a jump needs it true, and so does a plane change
    /// unless p_needGround is false.
    /// </summary>
    [HideInInspector]
    public bool isGrounded = true;
    /// <summary>
    /// Gains a ±90 degree step on X or Z each time a collision asks for a plane change; it is only
    /// logged here and does not drive the rotation.
    /// </summary>
    public Vector3 m_WantedRotation;
    private Rigidbody rigBod;
    private CapsuleCollider playerCollider;
    /// <summary>
    /// Local-space unit axes; forces built from them go through AddRelativeForce, so they follow
    /// the body's current orientation.
    /// </summary>
    private Vector3 relativeFront = new Vector3(0, 0, 1);
    private Vector3 relativeRight = new Vector3(1, 0, 0);
    private Vector3 relativeUp = new Vector3(0, 1, 0);
    public Quaternion m_RotationOrigine;
    /// <summary>
    /// Target of the current plane change: the requested world-space turn applied on top of the
    /// orientation at its start.
    /// </summary>
    public Quaternion m_NewRotation;
    /// <summary>
    /// Orientation captured when a plane change starts; the Slerp always runs from here, so
    /// progress depends only on the step counter.
    /// </summary>
    private Quaternion changingPlaneRotation;
    /// <summary>
    /// When false, OnCollisionEnter still logs contacts but never starts a plane change.
    /// </summary>
    public bool m_ReactToCollision = true;
    /// <summary>
    /// Fixed quarter turns about the world axes, built once in Start and passed to
    /// InitierRotationPlan by the collision handler.
    /// </summary>
    private Quaternion rotationX90;
    private Quaternion rotationXneg90;
    private Quaternion rotationY90;
    private Quaternion rotationYneg90;
    private Quaternion rotationZ90;
    private Quaternion rotationZneg90;

    private AudioSource m_AudioSource;
    [SerializeField] private AudioClip[] m_FootstepSounds;
    [SerializeField] private AudioClip m_JumpSound;           // The sound played when character leaves the ground.
    [SerializeField] private AudioClip m_LandSound;           // The sound played when character touches back on ground.
    [SerializeField] public Camera cam;

    public float walkSpeed;
    public float rotationSpeed;
    public Vector3 jumpSpeed;
    /// <summary>
    /// Duration in seconds of a plane change; Start turns it into a count of FixedUpdate steps.
    /// </summary>
    public float m_PlaneChangeSpeed;
    /// <summary>
    /// Duration in seconds of the camera pitch reset, converted to steps the same way.
    /// </summary>
    public float m_RetourCameraSpeed;
    /// <summary>
    /// True while RotationPlan is stepping a plane change; it blocks new plane changes and freezes
    /// the grounding check.
    /// </summary>
    private bool isChangingPlane = false;
    /// <summary>
    /// Current and total step counts of the plane change; the transition ends once the current
    /// count exceeds the total.
    /// </summary>
    private float nbStepChangingPlane;
    private float nbStepChangingPlaneNeeded;

    /// <summary>
    /// True while the camera pitch is easing toward m_newHauteurCamera.
    /// </summary>
    private bool isChangingFacing = false;
    private Vector3 m_newFacing;
    private float m_newHauteurCamera;
    private float nbStepChangingFacing;
    private float nbStepChangingFacingNeeded;

    /// <summary>
    /// Sign multipliers, 1 or -1, for mouse yaw and pitch; they are loaded from and saved to
    /// PlayerPrefs.
    /// </summary>
    private int sensX = 1;
    private int sensY = 1;

    private Vector3 originalFacing;
    private float originalHauteurCamera;

    private Vector3 changingPlaneVector;

    /// <summary>
    /// Current camera pitch in degrees, positive when looking up; mouse input keeps it within
    /// -89..89, and the camera's local X angle is its negative.
    /// </summary>
    private float hauteurCamera = 0f;

    void Start()
    {
        // Converts seconds into FixedUpdate steps: with m_PlaneChangeSpeed 0.5 and a fixed step of
        // 0.02 s, a plane change takes 25 steps. Starting the counter at the total means no plane
        // change is running yet.
        nbStepChangingPlaneNeeded = m_PlaneChangeSpeed / Time.fixedDeltaTime;
        nbStepChangingPlane = nbStepChangingPlaneNeeded;

        // Step count for the camera pitch reset, derived from m_RetourCameraSpeed the same way.
        nbStepChangingFacingNeeded = m_RetourCameraSpeed / Time.fixedDeltaTime;
        nbStepChangingFacing = nbStepChangingPlaneNeeded;

        Debug.Log("collision");
        Debug.Log("Start Jump Sound " + m_JumpSound.name);
        Debug.Log("Start cam " + cam.name);
        rigBod = GetComponent<Rigidbody>();
        playerCollider = GetComponent<CapsuleCollider>();

        m_AudioSource = GetComponent<AudioSource>();
        rotationX90 = Quaternion.Euler(90, 0, 0);
        rotationXneg90 = Quaternion.Euler(-90, 0, 0);
        rotationY90 = Quaternion.Euler(0, 90, 0);
        rotationYneg90 = Quaternion.Euler(0, -90, 0);
        rotationZ90 = Quaternion.Euler(0, 0, 90);
        rotationZneg90 = Quaternion.Euler(0, 0, -90);

        // Restores saved inversion choices; with no saved key the default of 1, not inverted,
        // stays.
        if (PlayerPrefs.HasKey("sensX"))
        {
            sensX = PlayerPrefs.GetInt("sensX");
            Debug.Log("sensX" + sensX);

        }
        if (PlayerPrefs.HasKey("sensY"))
        {
            sensY = PlayerPrefs.GetInt("sensY");
            Debug.Log("sensY" + sensY);
        }
    }

    void FixedUpdate()
    {
        // Grounding is refreshed before input is read, so a jump this step sees the current
        // contact state.
        IsGrounded();
        MyFixedInputs();
    }
    void Update()
    {

    }

    /// <summary>
    /// Runs from FixedUpdate, so input is sampled at the physics rate and the walk force is scaled
    /// by fixedDeltaTime.
    /// </summary>
    private void MyFixedInputs()
    {

        if (CrossPlatformInputManager.GetButton("DevPause"))
        {
            // Holding DevPause pauses the editor.
            Debug.Break();
        }

        if (CrossPlatformInputManager.GetAxis("Vertical") != 0 ||
            CrossPlatformInputManager.GetAxis("Horizontal") != 0)
        {
            // Builds a local-space direction from the two axes; normalizing keeps diagonal input
            // from moving faster than straight input.
            Vector3 direction = (relativeFront * CrossPlatformInputManager.GetAxis("Vertical") +
                                relativeRight * CrossPlatformInputManager.GetAxis("Horizontal")).normalized;
            // The push shrinks as the body speeds up. With walkSpeed 5 and a current speed of 3,
            // the step adds 2 × fixedDeltaTime of velocity; at 5 or more it adds nothing. The
            // magnitude includes falling speed too.
            float speed = Mathf.Clamp(walkSpeed - rigBod.velocity.magnitude, 0, walkSpeed);
            rigBod.AddRelativeForce
            (direction * speed * Time.fixedDeltaTime, ForceMode.VelocityChange);
        }
        // KeyJumpDown is set by TryJump and cleared only here, so a request made in the air stays
        // pending and fires on the first grounded step.
        if (KeyJumpDown && isGrounded)
        {
            // Uses the default Force mode, so jumpSpeed is a local-space force applied for this
            // one step only.
            rigBod.AddRelativeForce(jumpSpeed);
            Debug.Log("AddRelativeForce(jumpSpeed) " + jumpSpeed);
            Debug.Log("GBD Jump Sound " + m_JumpSound.name);
            Debug.Log("GBD Audio Source " + m_AudioSource);
            m_AudioSource.clip = m_JumpSound;
            m_AudioSource.Play();

            KeyJumpDown = false;
        }

        // While Jump is held, half of personalGravity is cancelled along the same local axes,
        // which slows the fall.
        if (CrossPlatformInputManager.GetButton("Jump"))
        {
            Debug.Log("AddRelativeForce((-personalGravity) / 2) " + (-personalGravity / 2));
            rigBod.AddRelativeForce((-personalGravity) / 2);
        }


        if (CrossPlatformInputManager.GetAxis("Mouse X") != 0)
        {
            // Yaw turns the whole body about its own up axis, because the delta is multiplied on
            // the right of the current rotation.
            Vector3 mouvementCamera = (new Vector3(0, CrossPlatformInputManager.GetAxis("Mouse X"), 0))
                                                                * rotationSpeed * sensX;
            rigBod.MoveRotation(rigBod.rotation * Quaternion.Euler(mouvementCamera));
        }

        if (CrossPlatformInputManager.GetAxis("Mouse Y") != 0)
        {
            // Clamps the delta so the accumulated pitch stays within -89..89: at a pitch of 80, a
            // delta of 15 is cut to 9, ending at 89.
            float rotation = Mathf.Clamp(CrossPlatformInputManager.GetAxis("Mouse Y") * rotationSpeed * sensY, -89 - hauteurCamera, 89 - hauteurCamera);
            hauteurCamera += rotation;
            Vector3 mouvementCamera = new Vector3(rotation, 0, 0);
            // Negated because a positive rotation about X tilts the view down in Unity, while
            // hauteurCamera counts looking up as positive.
            cam.transform.Rotate(-mouvementCamera);
        }

        if (CrossPlatformInputManager.GetButtonDown("Fire2"))
        {
            // Starts an eased return of the camera pitch to level.
            InitierChangementDirectionCamera(Vector3.zero);
        }

        if (CrossPlatformInputManager.GetButtonDown("DevKey"))
        {
            DevFunction();
        }

        if (CrossPlatformInputManager.GetButtonDown("Retry"))
        {
            Debug.Log("Check auto recenter for Retry");
        }

        // Added as a local force every step, so after a plane change gravity follows the new local
        // down.
        if (gravityIsPersonal)
        {
            rigBod.AddRelativeForce(personalGravity);

        }

        // Both interpolations run after input, so during a pitch reset the lerp overwrites any
        // mouse pitch applied this step.
        RotationPlan();
        ChangementDirectionCamera();
    }

    private void DevFunction()
    {

        Debug.Log("DEV :  ");
    }

    /// <summary>
    /// Captures the starting pitch and resets the counter; ChangementDirectionCamera then eases
    /// toward p_NewHauteurCamera. Calling it again mid-transition restarts from the current pitch.
    /// </summary>
    public void InitierChangementDirectionCamera(Vector3 p_NewFacing, float p_NewHauteurCamera = 0f)
    {
        isChangingFacing = true;
        nbStepChangingFacing = 0;
        m_newFacing = p_NewFacing;
        m_newHauteurCamera = p_NewHauteurCamera;
        originalHauteurCamera = hauteurCamera;
        originalFacing = cam.transform.localEulerAngles;
    }

    private void ChangementDirectionCamera()
    {
        if (isChangingFacing)
        {
            Debug.Log(" originalHauteurCamera " + originalHauteurCamera +
                " m_newHauteurCamera : " + m_newHauteurCamera +
                " nbStepChangingFacing : " + nbStepChangingFacing + "/" + nbStepChangingFacingNeeded
                );
            Debug.Log(" originalFacing " + originalFacing +
                " m_newFacing : " + m_newFacing +
                " nbStepChangingFacing : " + nbStepChangingFacing + "/" + nbStepChangingFacingNeeded
                );

            Debug.Log(" cam.transform.localEulerAngles " + cam.transform.localEulerAngles + " hauteurCamera " + hauteurCamera);

            // Linear blend over the configured number of steps: t reaches 1 when the counter
            // equals the total, and the flag clears one step later.
            hauteurCamera = Mathf.Lerp(originalHauteurCamera, m_newHauteurCamera, nbStepChangingFacing / nbStepChangingFacingNeeded);
            // Writes all three local euler angles, so any camera yaw or roll relative to the body
            // is set back to zero.
            cam.transform.localEulerAngles = new Vector3(-hauteurCamera, 0, 0);

            nbStepChangingFacing++;
            if (nbStepChangingFacing > nbStepChangingFacingNeeded)
            {
                isChangingFacing = false;
            }
        }
    }


    /// <summary>
    /// Turns the body by p_NewRotation in world space over m_PlaneChangeSpeed seconds. The camera
    /// pitch reset starts even when the request is refused.
    /// </summary>
    public void InitierRotationPlan(Quaternion p_NewRotation, bool p_needGround = true)
    {
        InitierChangementDirectionCamera(Vector3.zero);

        // Refused while another plane change is running, or while airborne unless p_needGround is
        // false.
        if (isChangingPlane || (!isGrounded && p_needGround))
        {
            Debug.Log(" -----> PAS InitierRotationPlan isChangingPlane " + isChangingPlane.ToString() + " isGrounded : " + isGrounded.ToString() + " p_needGround : " + p_needGround.ToString());
            Debug.Log(" -----> PAS InitierRotationPlan  " + (isChangingPlane || (!isGrounded && p_needGround)).ToString() + "(!isGrounded && p_needGround) " + (!isGrounded && p_needGround).ToString());
            return;
        }


        Debug.Log(" ----->  InitierRotationPlan isChangingPlane " + isChangingPlane.ToString() + " isGrounded : " + isGrounded.ToString() + " p_needGround : " + p_needGround.ToString());
        isChangingPlane = true;
        // Multiplying on the left applies the turn about world axes to the current orientation.
        m_NewRotation = p_NewRotation * transform.rotation;
        changingPlaneRotation = transform.rotation;
        nbStepChangingPlane = 0;

    }

    private void RotationPlan()
    {
        // Performs one Slerp step per FixedUpdate while the flag is set and the angles differ from
        // the target. With 25 steps needed, t goes 0, 0.04, … 1, and the flag clears when the
        // counter passes 25.
        if (transform.eulerAngles != m_NewRotation.eulerAngles && isChangingPlane)
        {
            transform.rotation = Quaternion.Slerp(changingPlaneRotation, m_NewRotation, nbStepChangingPlane / nbStepChangingPlaneNeeded);
            nbStepChangingPlane++;

            if (nbStepChangingPlane > nbStepChangingPlaneNeeded)
            {
                isChangingPlane = false;
            }
        }

    }

    void OnDrawGizmosSelected()
    {
    }
    void OnCollisionEnter(Collision collision)
    {
        // Only collisions with exactly two contacts are analysed; more than two are just logged,
        // and a single contact is ignored.
        ContactPoint[] contactPoints = new ContactPoint[2];
        if (collision.contactCount == 2)
        {
            collision.GetContacts(contactPoints);
            Debug.Log("<<<<<<<<<>>>>>>>>>Info collision " + (contactPoints[0].point == contactPoints[1].point) + contactPoints[0].point + contactPoints[1].point);

            // Two coincident contact points give no offset to work with, so nothing is done.
            if (contactPoints[0].point != contactPoints[1].point)
            {

                Debug.Log(" -------------------------------------");
                Debug.Log(" Info collision " + collision.gameObject.name + " NB : " + collision.GetContacts(contactPoints));
                foreach (ContactPoint contactPoint in contactPoints)
                {
                    Debug.Log(" Info collision contact point : " + contactPoint.point);
                    Debug.DrawLine(transform.position, contactPoint.point, Color.blue, 5f);
                }

                // Zeroes the first contact point's component along the body's up axis by scaling
                // each component by 1 − |up|: with up (0,1,0) and contact (3, 0.5, -2), it becomes
                // (3, 0, -2).
                Vector3 contactPointzero_HaveToBeZero = new Vector3(contactPoints[0].point.x * -(Mathf.Abs(transform.up.x) - 1), contactPoints[0].point.y * -(Mathf.Abs(transform.up.y) - 1), contactPoints[0].point.z * -(Mathf.Abs(transform.up.z) - 1));
                Debug.Log(" Info collision fr " + (transform.right + transform.forward) + (transform.right + transform.forward).normalized + (transform.position - contactPointzero_HaveToBeZero));

                if (m_ReactToCollision)
                {
                    // Offset from that flattened contact point to the body centre.
                    float v_OffsetX = transform.position.x - contactPointzero_HaveToBeZero.x;
                    float v_OffsetY = transform.position.y - contactPointzero_HaveToBeZero.y;
                    float v_OffsetZ = transform.position.z - contactPointzero_HaveToBeZero.z;


                    // Removes the up component again, leaving only the sideways offset. With up
                    // (0,1,0), position (3, 1, -1.5) and the contact above, the offsets become (0,
                    // 0, 0.5).
                    v_OffsetX -= v_OffsetX * Mathf.Abs(transform.up.x);
                    v_OffsetY -= v_OffsetY * Mathf.Abs(transform.up.y);
                    v_OffsetZ -= v_OffsetZ * Mathf.Abs(transform.up.z);

                    Debug.Log(" Info collision x : " + v_OffsetX + " y : " + v_OffsetY + " z : " + v_OffsetZ);


                    //X
                    if (transform.up.x > 0.5f)
                    {
                        // Each block handles one dominant up direction. Inside, a branch fires
                        // only when the offset lies along a single sideways axis: beyond ±0.001 on
                        // that axis and within ±0.001 on the other two. The sign then picks the
                        // quarter turn.
                        Debug.Log(" Info collision transform.up.x > 0 " + transform.up.x);
                        if (v_OffsetY < -0.001 && v_OffsetZ < 0.001 && v_OffsetZ > -0.001 && v_OffsetX < 0.001 && v_OffsetX > -0.001)
                        {
                            // m_WantedRotation changes before InitierRotationPlan is called, so it
                            // changes even when that request is refused.
                            m_WantedRotation = m_WantedRotation + new Vector3(0, 0, 90);
                            Debug.Log(" <<<<<<<<<<<<<<< Info collision rotationZneg90 >>>>>>>>>>>>>>>>" + m_WantedRotation);
                            InitierRotationPlan(rotationZneg90);
                        }
                        if (v_OffsetY > 0.001 && v_OffsetZ < 0.001 && v_OffsetZ > -0.001 && v_OffsetX < 0.001 && v_OffsetX > -0.001)
                        {
                            m_WantedRotation = m_WantedRotation + new Vector3(0, 0, -90);
                            Debug.Log(" <<<<<<<<<<<<<<< Info collision rotationZ90 >>>>>>>>>>>>>>>> " + m_WantedRotation);
                            InitierRotationPlan(rotationZ90);
                        }

                        if (v_OffsetZ < -0.001 && v_OffsetX < 0.001 && v_OffsetX > -0.001 && v_OffsetY < 0.001 && v_OffsetY > -0.001)
                        {
                            m_WantedRotation = m_WantedRotation + new Vector3(-90, 0, 0);
                            Debug.Log(" <<<<<<<<<<<<<<< Info collision rotationY90 >>>>>>>>>>>>>>>> " + m_WantedRotation);
                            InitierRotationPlan(rotationY90);

                        }
                        if (v_OffsetZ > 0.001 && v_OffsetX < 0.001 && v_OffsetX > -0.001 && v_OffsetY < 0.001 && v_OffsetY > -0.001)
                        {
                            m_WantedRotation = m_WantedRotation + new Vector3(90, 0, 0);
                            Debug.Log("<<<<<<<<<<<<<<< Info collision rotationYneg90>>>>>>>>>>>>>>>> " + m_WantedRotation);
                            InitierRotationPlan(rotationYneg90);

                        }


                    }

                    //Y
                    if (transform.up.y > 0.5f)
                    {
                        Debug.Log(" Info collision transform.up.y > 0 " + transform.up.y);
                        if (v_OffsetX < -0.001 && v_OffsetZ < 0.001 && v_OffsetZ > -0.001 && v_OffsetY < 0.001 && v_OffsetY > -0.001)
                        {
                            m_WantedRotation = m_WantedRotation + new Vector3(0, 0, 90);
                            Debug.Log(" Info collision rotationZ90 " + m_WantedRotation);
                            InitierRotationPlan(rotationZ90);
                        }
                        if (v_OffsetX > 0.001 && v_OffsetZ < 0.001 && v_OffsetZ > -0.001 && v_OffsetY < 0.001 && v_OffsetY > -0.001)
                        {
                            m_WantedRotation = m_WantedRotation + new Vector3(0, 0, -90);
                            Debug.Log(" Info collision rotationZneg90 " + m_WantedRotation);
                            InitierRotationPlan(rotationZneg90);
                        }

                        if (v_OffsetZ < -0.001 && v_OffsetX < 0.001 && v_OffsetX > -0.001 && v_OffsetY < 0.001 && v_OffsetY > -0.001)
                        {
                            m_WantedRotation = m_WantedRotation + new Vector3(-90, 0, 0);
                            Debug.Log(" Info collision rotationXneg90 " + m_WantedRotation);
                            InitierRotationPlan(rotationXneg90);

                        }
                        // Continuing the example, an offset of (0, 0, 0.5) passes this test and
                        // starts a rotationX90 turn.
                        if (v_OffsetZ > 0.001 && v_OffsetX < 0.001 && v_OffsetX > -0.001 && v_OffsetY < 0.001 && v_OffsetY > -0.001)
                        {
                            m_WantedRotation = m_WantedRotation + new Vector3(90, 0, 0);
                            Debug.Log(" Info collision rotationX90 " + m_WantedRotation);
                            InitierRotationPlan(rotationX90);

                        }



                    }
                    //Z
                    if (transform.up.z > 0.5f)
                    {
                        Debug.Log(" Info collision transform.up.z > 0 " + transform.up.z);
                        if (v_OffsetY < -0.001 && v_OffsetZ < 0.001 && v_OffsetZ > -0.001 && v_OffsetX < 0.001 && v_OffsetX > -0.001)
                        {
                            m_WantedRotation = m_WantedRotation + new Vector3(0, 0, 90);
                            Debug.Log(" <<<<<<<<<<<<<<< Info collision rotationX90 >>>>>>>>>>>>>>>>" + m_WantedRotation);
                            InitierRotationPlan(rotationX90);
                        }
                        if (v_OffsetY > 0.001 && v_OffsetZ < 0.001 && v_OffsetZ > -0.001 && v_OffsetX < 0.001 && v_OffsetX > -0.001)
                        {
                            m_WantedRotation = m_WantedRotation + new Vector3(0, 0, -90);
                            Debug.Log(" <<<<<<<<<<<<<<< Info collision rotationXneg90 >>>>>>>>>>>>>>>> " + m_WantedRotation);
                            InitierRotationPlan(rotationXneg90);
                        }

                        if (v_OffsetX < -0.001 && v_OffsetZ < 0.001 && v_OffsetZ > -0.001 && v_OffsetY < 0.001 && v_OffsetY > -0.001)
                        {
                            m_WantedRotation = m_WantedRotation + new Vector3(-90, 0, 0);
                            Debug.Log(" <<<<<<<<<<<<<<< Info collision rotationYneg90 >>>>>>>>>>>>>>>> " + m_WantedRotation);
                            InitierRotationPlan(rotationYneg90);

                        }
                        if (v_OffsetX > 0.001 && v_OffsetZ < 0.001 && v_OffsetZ > -0.001 && v_OffsetY < 0.001 && v_OffsetY > -0.001)
                        {
                            m_WantedRotation = m_WantedRotation + new Vector3(90, 0, 0);
                            Debug.Log("<<<<<<<<<<<<<<< Info collision rotationY90>>>>>>>>>>>>>>>> " + m_WantedRotation);
                            InitierRotationPlan(rotationY90);

                        }

                    }

                    // The same tests for an up axis toward negative world X; the turn chosen for
                    // each side differs from the positive-X block.
                    if (transform.up.x < -0.5f)
                    {
                        Debug.Log(" Info collision transform.up.x < 0 " + transform.up.x);
                        if (v_OffsetY < -0.001 && v_OffsetZ < 0.001 && v_OffsetZ > -0.001 && v_OffsetX < 0.001 && v_OffsetX > -0.001)
                        {
                            m_WantedRotation = m_WantedRotation + new Vector3(0, 0, 90);
                            Debug.Log(" <<<<<<<<<<<<<<< Info collision rotationZ90 >>>>>>>>>>>>>>>>" + m_WantedRotation);
                            InitierRotationPlan(rotationZ90);
                        }
                        if (v_OffsetY > 0.001 && v_OffsetZ < 0.001 && v_OffsetZ > -0.001 && v_OffsetX < 0.001 && v_OffsetX > -0.001)
                        {
                            m_WantedRotation = m_WantedRotation + new Vector3(0, 0, -90);
                            Debug.Log(" <<<<<<<<<<<<<<< Info collision rotationZneg90 >>>>>>>>>>>>>>>> " + m_WantedRotation);
                            InitierRotationPlan(rotationZneg90);
                        }

                        if (v_OffsetZ < -0.001 && v_OffsetX < 0.001 && v_OffsetX > -0.001 && v_OffsetY < 0.001 && v_OffsetY > -0.001)
                        {
                            m_WantedRotation = m_WantedRotation + new Vector3(-90, 0, 0);
                            Debug.Log(" <<<<<<<<<<<<<<< Info collision rotationYneg90 >>>>>>>>>>>>>>>> " + m_WantedRotation);
                            InitierRotationPlan(rotationYneg90);

                        }
                        if (v_OffsetZ > 0.001 && v_OffsetX < 0.001 && v_OffsetX > -0.001 && v_OffsetY < 0.001 && v_OffsetY > -0.001)
                        {
                            m_WantedRotation = m_WantedRotation + new Vector3(90, 0, 0);
                            Debug.Log("<<<<<<<<<<<<<<< Info collision rotationY90>>>>>>>>>>>>>>>> " + m_WantedRotation);
                            InitierRotationPlan(rotationY90);

                        }
                    }

                    if (transform.up.y < -0.5f)
                    {
                        Debug.Log(" Info collision transform.up.y > 0 " + transform.up.y);
                        if (v_OffsetX < -0.001 && v_OffsetZ < 0.001 && v_OffsetZ > -0.001 && v_OffsetY < 0.001 && v_OffsetY > -0.001)
                        {
                            m_WantedRotation = m_WantedRotation + new Vector3(0, 0, 90);
                            Debug.Log(" Info collision rotationZneg90 " + m_WantedRotation);
                            InitierRotationPlan(rotationZneg90);
                        }
                        if (v_OffsetX > 0.001 && v_OffsetZ < 0.001 && v_OffsetZ > -0.001 && v_OffsetY < 0.001 && v_OffsetY > -0.001)
                        {
                            m_WantedRotation = m_WantedRotation + new Vector3(0, 0, -90);
                            Debug.Log(" Info collision rotationZ90 " + m_WantedRotation);
                            InitierRotationPlan(rotationZ90);
                        }

                        if (v_OffsetZ < -0.001 && v_OffsetX < 0.001 && v_OffsetX > -0.001 && v_OffsetY < 0.001 && v_OffsetY > -0.001)
                        {
                            m_WantedRotation = m_WantedRotation + new Vector3(-90, 0, 0);
                            Debug.Log(" Info collision rotationX90 " + m_WantedRotation);
                            InitierRotationPlan(rotationX90);

                        }
                        if (v_OffsetZ > 0.001 && v_OffsetX < 0.001 && v_OffsetX > -0.001 && v_OffsetY < 0.001 && v_OffsetY > -0.001)
                        {
                            m_WantedRotation = m_WantedRotation + new Vector3(90, 0, 0);
                            Debug.Log(" Info collision rotationXneg90 " + m_WantedRotation);
                            InitierRotationPlan(rotationXneg90);

                        }



                    }
                    if (transform.up.z < -0.5f)
                    {
                        Debug.Log(" Info collision transform.up.z > 0 " + transform.up.z);
                        if (v_OffsetY < -0.001 && v_OffsetZ < 0.001 && v_OffsetZ > -0.001 && v_OffsetX < 0.001 && v_OffsetX > -0.001)
                        {
                            m_WantedRotation = m_WantedRotation + new Vector3(0, 0, 90);
                            Debug.Log(" <<<<<<<<<<<<<<< Info collision rotationXneg90 >>>>>>>>>>>>>>>>" + m_WantedRotation);
                            InitierRotationPlan(rotationXneg90);
                        }
                        if (v_OffsetY > 0.001 && v_OffsetZ < 0.001 && v_OffsetZ > -0.001 && v_OffsetX < 0.001 && v_OffsetX > -0.001)
                        {
                            m_WantedRotation = m_WantedRotation + new Vector3(0, 0, -90);
                            Debug.Log(" <<<<<<<<<<<<<<< Info collision rotationX90 >>>>>>>>>>>>>>>> " + m_WantedRotation);
                            InitierRotationPlan(rotationX90);
                        }

                        if (v_OffsetX < -0.001 && v_OffsetZ < 0.001 && v_OffsetZ > -0.001 && v_OffsetY < 0.001 && v_OffsetY > -0.001)
                        {
                            m_WantedRotation = m_WantedRotation + new Vector3(-90, 0, 0);
                            Debug.Log(" <<<<<<<<<<<<<<< Info collision rotationY90 >>>>>>>>>>>>>>>> " + m_WantedRotation);
                            InitierRotationPlan(rotationY90);

                        }
                        if (v_OffsetX > 0.001 && v_OffsetZ < 0.001 && v_OffsetZ > -0.001 && v_OffsetY < 0.001 && v_OffsetY > -0.001)
                        {
                            m_WantedRotation = m_WantedRotation + new Vector3(90, 0, 0);
                            Debug.Log("<<<<<<<<<<<<<<< Info collision rotationYneg90>>>>>>>>>>>>>>>> " + m_WantedRotation);
                            InitierRotationPlan(rotationYneg90);
                        }

                    }
                }
                Debug.Log("=======================================");
            }
        }
        else if (collision.contactCount > 2)
        {
            // Contacts beyond two are only reported.
            Debug.Log(" /!\\ /!\\ /!\\ /!\\ /!\\ /!\\ /!\\ /!\\ /!\\ /!\\ /!\\ /!\\  ");
            Debug.Log(" nb Point de contact " + collision.gameObject.name + " : " + collision.contactCount);
            Debug.Log(" /!\\ /!\\ /!\\ /!\\ /!\\ /!\\ /!\\ /!\\ /!\\ /!\\ /!\\ /!\\  ");
        }
    }

    /// <summary>
    /// Clears the flag so RotationPlan stops stepping and InitierRotationPlan accepts a new
    /// request.
    /// </summary>
    private void StopChangingPlane()
    {
        isChangingPlane = false;
    }

    void OnCollisionStay(Collision collisionInfo)
    {
        // Debug-draw all contact points and normals
        foreach (ContactPoint contact in collisionInfo.contacts)
        {
            // Draws each contact normal in the Scene view while the contact lasts.
            Debug.DrawRay(contact.point, contact.normal, Color.white);
        }
    }

    /// <summary>
    /// Keeps isGrounded current with a two-unit line cast along the body's local down and returns
    /// it; FixedUpdate ignores the return value and relies on the field.
    /// </summary>
    private bool IsGrounded()
    {
        RaycastHit hit;
        // Rotates (0, -2, 0) by the body's orientation, giving a line two units long toward local
        // down.
        Vector3 groundCheck = Quaternion.Euler(transform.eulerAngles) * (-relativeUp * 2);
        Debug.DrawLine(transform.position, transform.position + groundCheck, Color.red, 1);

        if (!isGrounded)
        {
            // Assignment inside the test: the field is set from the cast, and the landing sound
            // plays only on the step that turns it from false to true.
            if (isGrounded = Physics.Linecast(transform.position, transform.position + groundCheck, 3))
            {
                Debug.Log("IG Audio Source " + m_AudioSource);
                m_AudioSource.clip = m_LandSound;
                m_AudioSource.Play();

            }
        }
        else if (!isChangingPlane)
        {
            // While a plane change runs, a grounded body keeps isGrounded true without casting, so
            // the turn cannot make it count as airborne.
            isGrounded = Physics.Linecast(transform.position, transform.position + groundCheck, out hit, 3);

            // Standing on an object tagged WeightReact calls StartFalling on its ReactPlat on
            // every grounded step, passing the body's current up direction.
            if (isGrounded && (hit.transform.tag == "WeightReact"))
            {
                Debug.Log("fall personalGravity " + transform.up);
                hit.transform.GetComponent<ReactPlat>().StartFalling(transform.up);
            }
        }
        return isGrounded;
    }

    /// <summary>
    /// Jump request set from outside through TryJump and consumed by MyFixedInputs.
    /// </summary>
    bool KeyJumpDown = false;

    public void TryJump()
    {
        KeyJumpDown = true;
    }

    /// <summary>
    /// Flips the yaw sign and saves it, so Start restores it next session.
    /// </summary>
    public void InverseX()
    {
        sensX = -sensX;
        PlayerPrefs.SetInt("sensX", sensX);
        Debug.Log("Set sensX" + sensX);
    }

    /// <summary>
    /// Flips the pitch sign and saves it under its own key.
    /// </summary>
    public void InverseY()
    {
        sensY = -sensY;
        PlayerPrefs.SetInt("sensY", sensY);
        Debug.Log("Set sensY" + sensY);

    }




}
