using UnityEngine;

/// <summary>
/// Border of the secure box: a body that enters it is put back at the apparition point.
/// </summary>
public class Teleport : MonoBehaviour
{
    public bool m_IsTeleporting;
    public Vector3 m_ApparitionPoint;

    void OnTriggerEnter(Collider other)
    {
        if (m_IsTeleporting)
        {
            other.transform.position = m_ApparitionPoint;
        }
    }
}
