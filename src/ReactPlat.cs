using UnityEngine;

/// <summary>
/// Platform that starts falling when a body first stands on it, along that body's down, gaining
/// speed as under gravity.
/// </summary>
public class ReactPlat : MonoBehaviour
{
    private bool isFalling = false;
    private Vector3 m_FallDirection;
    private float m_FallSpeed = 0f;

    /// <summary>
    /// Only the first call counts; p_Up is the up of the body standing on the platform.
    /// </summary>
    public void StartFalling(Vector3 p_Up)
    {
        if (!isFalling)
        {
            isFalling = true;
            m_FallDirection = -p_Up;
        }
    }

    void FixedUpdate()
    {
        if (isFalling)
        {
            m_FallSpeed += Physics.gravity.magnitude * Time.fixedDeltaTime;
            transform.position += m_FallDirection * m_FallSpeed * Time.fixedDeltaTime;
        }
    }
}
