using UnityEngine;

/// <summary>
/// Once we have created the fixed joint, this component will
/// gradually weaken the joint over a time set.
/// Once weakened enough it should snap apart using the joint properties.
/// </summary>
public class GrabJoint : MonoBehaviour
{
    /// <summary>
    /// The rigidbody we are connecting to.
    /// </summary>
    [SerializeField]
    Rigidbody m_target;

    /// <summary>
    /// How quickly it should take to weaken and snap.
    /// </summary>
    [SerializeField]
    float m_breakForce = 100f, m_breakTorque = 100f, m_grabDuration = 2f;

    FixedJoint joint;
    bool isGrabbing;
    float timeLeft;

    public void Attach()
    {
        // The true argument is passed along to a GetComponent overload that takes a flag, and the
        // joint settings below are then written onto whatever that call returns.
        joint = gameObject.GetComponent<FixedJoint>(true);
        joint.connectedBody = m_target;
        joint.breakForce = m_breakForce;
        joint.breakTorque = m_breakTorque;

        isGrabbing = true;
        //apply some randomness to avoid "rippling" effect of objects snapping sequentially
        timeLeft = m_grabDuration * UnityEngine.Random.Range(0.25f, 1f);
    }

    public void UpdateGrab(float deltaTime)
    {
        if (isGrabbing)
        {
            timeLeft -= deltaTime;

            //It's broken so stop processing.
            if (joint == null)
            {
                isGrabbing = false;
                return;
            }

            //Approach both values 0. They wont go quite to 0.
            joint.breakForce = Mathf.Lerp(joint.breakForce, 0f, deltaTime / m_grabDuration);
            // Each frame removes the deltaTime / m_grabDuration fraction of the remaining
            // strength, so it decays toward zero but never reaches it.
            joint.breakTorque = Mathf.Lerp(joint.breakTorque, 0f, deltaTime / m_grabDuration);

            if (timeLeft < 0f)
            {
                isGrabbing = false;

                // The joint may have snapped under load before the timer ran out.
                if (joint != null)
                {
                    Destroy(joint);
                }
            }
        }
    }
}
