using UnityEngine;

/// <summary>
/// Border of the secure box: a body that enters it is set upright to m_NewOrientation (Euler angles).
/// </summary>
public class Stander : MonoBehaviour
{
    public bool m_IsForcingToStand;
    public Vector3 m_NewOrientation;

    void OnTriggerEnter(Collider other)
    {
        if (m_IsForcingToStand)
        {
            other.transform.rotation = Quaternion.Euler(m_NewOrientation);
        }
    }
}
