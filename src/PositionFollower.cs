/*
 * Moves this object onto a driver Transform every LateUpdate, optionally keeping the offset
 * measured at start.
 */
using UnityEngine;
using System.Collections;

public class PositionFollower : MonoBehaviour 
{
    [SerializeField]
    Transform m_driver; 
    [SerializeField]
    string m_driverName; 
    [SerializeField]
    bool m_keepInitialOffset; 
    Vector3 m_offset;

    /// <summary>
    /// Start runs as a coroutine: with no assigned driver but a name, it calls GameObject.Find once
    /// per frame until a match appears, then records the offset. If no match ever appears, it keeps
    /// polling.
    /// </summary>
    IEnumerator Start()
    {
        if(m_driver == null && !string.IsNullOrEmpty(m_driverName))
        {
            while(m_driver == null)
            {
                #pragma warning disable
                GameObject found = GameObject.Find(m_driverName);
                if(found != null)
                {
                    m_driver = found.transform; 
                }
                else
                {
                    yield return null;
                }
            }   
        }
        if(m_keepInitialOffset && m_driver != null){
            m_offset = transform.position - m_driver.position;
        }
    }
    
    void LateUpdate()
    {
        if(m_driver != null){
            if(m_keepInitialOffset)
                transform.position = m_driver.position + m_offset;
            else 
                transform.position = m_driver.position; 
        }
    }
}
