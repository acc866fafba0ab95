/*
 * Holds per-rigidbody pose state for a ragdoll and drives its GrabJoint children. Initialize pairs
 * every child Rigidbody with the transform that TransformMap maps it to, so the map must be built
 * before it runs, as TransformMap.Build ensures. After that, the batch methods loop over the same
 * lists to snap bodies to their targets, restore their starting local pose, set velocities, or
 * attach and weaken grabs.
 */
using UnityEngine;
using System.Collections.Generic;

public class RagdollPoseSync : MonoBehaviour
{

    List<BodyPartState> bodyParts;

    List<GrabJoint> grabJoints;

    /// <summary>
    /// Must run before any other method, since both lists are created only here. Calling it again
    /// rebuilds them and records the current local poses as the new start poses.
    /// </summary>
    public void Initialize()
    {
        Rigidbody[] bodies = GetComponentsInChildren<Rigidbody>();

        bodyParts = new List<BodyPartState>(bodies.Length);

        grabJoints = new List<GrabJoint>(GetComponentsInChildren<GrabJoint>());

        BodyPartState part;
        for (int i = 0; i < bodies.Length; ++i)
        {
            part = new BodyPartState(bodies[i], TransformMap.GetMapped(bodies[i].transform));
            bodyParts.Add(part);
        }
    }

    public void UpdateGrabs(float deltaTime)
    {
        for (int j = 0; j < grabJoints.Count; ++j)
        {
            grabJoints[j].UpdateGrab(deltaTime);
        }
    }

    public void ReattachGrabs()
    {
        for (int j = 0; j < grabJoints.Count; ++j)
        {
            grabJoints[j].Attach();
        }
    }

    public void SnapToTargets()
    {
        for (int i = 0; i < bodyParts.Count; ++i)
        {
            bodyParts[i].SnapToTarget();
        }
    }

    public void ResetPose()
    {
        for (int i = 0; i < bodyParts.Count; ++i)
        {
            bodyParts[i].ResetPose();
        }
    }

    public void SetVelocities(Vector3 velocity, Vector3 angularVelocity)
    {
        for (int i = 0; i < bodyParts.Count; ++i)
        {
            bodyParts[i].SetVelocities(velocity, angularVelocity);
        }
    }

    /// <summary>
    /// Captures a body's local pose at construction, so ResetPose returns it to the pose it had
    /// when Initialize ran.
    /// </summary>
    class BodyPartState
    {
        Transform bodyTransform;

        Rigidbody body;

        Vector3 startLocalPosition;

        Quaternion startLocalRotation;

        Transform target;

        public BodyPartState(Rigidbody rigidbody, Transform targetTransform)
        {
            body = rigidbody;

            bodyTransform = rigidbody.transform;
            startLocalPosition = bodyTransform.localPosition;
            startLocalRotation = bodyTransform.localRotation;

            target = targetTransform;
        }

        public void ResetPose()
        {
            bodyTransform.localPosition = startLocalPosition;
            bodyTransform.localRotation = startLocalRotation;

            SetVelocities(Vector3Presets.Zero, Vector3Presets.Zero);
        }

        /// <summary>
        /// Moves the body in world space to the mapped target and zeroes its motion; a body with no
        /// mapped target falls back to its recorded local pose.
        /// </summary>
        public void SnapToTarget()
        {
            if (target != null)
            {
                bodyTransform.position = target.position;
                bodyTransform.rotation = target.rotation;

                SetVelocities(Vector3Presets.Zero, Vector3Presets.Zero);
            }
            else
            {
                ResetPose();
            }
        }

        public void SetVelocities(Vector3 velocity, Vector3 angularVelocity)
        {
            body.velocity = velocity;
            body.angularVelocity = angularVelocity;
        }
    }
}
