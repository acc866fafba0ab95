/*
 * Makes this object follow a driver Transform's position each LateUpdate, optionally keeping the
 * starting offset and copying chosen rotation axes. The driver comes from the inspector, from
 * SetDriver, or from a by-name search that Initialize repeats each frame until it succeeds. Only
 * after that is the offset recorded and following begins.
 */
using UnityEngine;
public class TransformFollower : MonoBehaviour 
{
	[SerializeField]
	private Transform m_driver; 
	[SerializeField]
	private string m_driverName; 
	[SerializeField] 
	private bool m_keepInitialOffset; 
	[SerializeField]
	private bool m_transferRotX;
	[SerializeField]
	private bool m_transferRotY;
	[SerializeField]
	private bool m_transferRotZ;
	private Vector3 m_offset;
	/// <summary>
	/// Once set, this skips both the name search and the offset capture on later frames.
	/// </summary>
	private bool m_initialized = false;

	public Transform Driver
	{
		get
		{ 
			return m_driver; 
		}
	}
		
	public void SetDriver(Transform driver)
	{
		SetDriver(driver, m_keepInitialOffset, m_transferRotX, m_transferRotY, m_transferRotZ);
	}
		
	/// <summary>
	/// Replaces the driver and all flags, measuring the offset against the new driver at the moment
	/// of the call.
	/// </summary>
	public void SetDriver(Transform driver, bool keepInitialOffset, bool transferRotX, bool transferRotY, bool transferRotZ)
	{		
		m_keepInitialOffset = keepInitialOffset; 
		m_transferRotX = transferRotX;
		m_transferRotY = transferRotY;
		m_transferRotZ = transferRotZ;
		m_driver = driver; 
		if(m_keepInitialOffset)
		{
			m_offset = transform.position - m_driver.position;
		}
	}

	/// <summary>
	/// Returns false on any frame that searches by name, including the frame that finds the driver.
	/// The offset is then taken on the next frame.
	/// </summary>
	private bool Initialize()
	{
		if(m_initialized)
			return true;
		

		if(m_driver == null && !string.IsNullOrEmpty(m_driverName))
		{
			#pragma warning disable
			GameObject driverObject = GameObject.Find(m_driverName);
			if(driverObject != null)
			{
				m_driver = driverObject.transform; 
			}
			return false;
		}
		
		
		if(m_keepInitialOffset && m_driver != null)
		{
			m_offset = transform.position - m_driver.position;
		}
		m_initialized = true;
		return true;
	}
	
	void LateUpdate()
	{
		if(!Initialize())
			return;
		
		if(m_driver != null)
		{
			if(m_keepInitialOffset)
				transform.position = m_driver.position + m_offset;
			else 
				transform.position = m_driver.position; 

			// With every axis selected, the full rotation is copied. Otherwise unselected Euler
			// axes are zeroed: with X off, a driver at (30, 90, 0) gives (0, 90, 0).
			if(m_transferRotX && m_transferRotY && m_transferRotZ)
				transform.rotation = m_driver.rotation;
			else
			{
				Vector3 euler = m_driver.eulerAngles;
				transform.rotation = Quaternion.Euler(m_transferRotX ? euler.x : 0, m_transferRotY ? euler.y : 0, m_transferRotZ ? euler.z : 0);
			}
		}
		
	}
}
