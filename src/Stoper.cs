using UnityEngine;

/// <summary>
/// Border of the secure box: a body that enters it loses all its velocity.
/// </summary>
public class Stoper : MonoBehaviour
{
    public bool m_IsStoping;

    void OnTriggerEnter(Collider other)
    {
        if (m_IsStoping)
        {
            other.GetComponent<Rigidbody>().velocity = Vector3.zero;
        }
    }
}
