/*
 * Copies this box's settings onto each border once, at start. When a flag is set, that flag and
 * its data are written to each border's Teleport, Stoper or Stander component. Flags left false
 * are not written, so borders keep their own values.
 */
using UnityEngine;

public class configureSecureBox : MonoBehaviour {

    public Teleport[] borders;
    public bool m_IsTeleporting;
    public Vector3 m_ApparitionPoint;

    public bool m_IsStoping;

    public bool m_IsForcingToStand;
    public Vector3 m_NewOrientation;

    // Use this for initialization
    void Start () {
        gameObject.transform.GetChild(0);
    
        if (m_IsTeleporting)
        {
            foreach (Teleport border in borders)
            {
                border.m_ApparitionPoint = m_ApparitionPoint;
                border.m_IsTeleporting = m_IsTeleporting;
            }
        }
        if (m_IsStoping)
        {
            foreach (Teleport border in borders)
            {
                border.gameObject.GetComponent<Stoper>().m_IsStoping = m_IsStoping;
            }
        }

        // m_NewOrientation is copied only when forcing is on.
        if (m_IsForcingToStand)
        {
            foreach (Teleport border in borders)
            {
                GameObject borderGameObject = border.gameObject;
                borderGameObject.GetComponent<Stander>().m_IsForcingToStand = m_IsForcingToStand;
                borderGameObject.GetComponent<Stander>().m_NewOrientation = m_NewOrientation;
            }
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
