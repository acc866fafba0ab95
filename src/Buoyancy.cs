/*
 * Approximates buoyancy by filling this object's collider with a grid of sample points, then, in
 * each physics step, lifting the body according to how deep those points lie below a water surface
 * found by a downward raycast. Initialize gets the Rigidbody and builds the points once.
 * FixedUpdate applies one upward force at a force-weighted submerged point and raises drag with
 * depth, submerged share and speed.
 */
using System.Collections.Generic;
using UnityEngine;

public class Buoyancy : MonoBehaviour
{
    [SerializeField] private LayerMask m_waterLayerMask;
    [SerializeField] private float m_voxelSize = 0.2f;
    /// <summary>
    /// Divides gravity in FixedUpdate, so a larger value gives less lift per submerged volume.
    /// </summary>
    [SerializeField] private float m_density = 1f;

    [System.Serializable]
    private struct Voxel
    {
        public Vector3 localSpace;
        public float mass;
        public float volume;
        public bool submerged;
    }

    private List<Voxel> m_voxels;
    private Rigidbody m_rigidbody;
    private Transform m_transform;
    private float m_baseAngularDrag;
    private float m_baseDrag;
    /// <summary>
    /// Reciprocal of the summed voxel volume, which turns submerged volume into a share from 0 to
    /// 1.
    /// </summary>
    private float m_inverseTotalVolume;
    private bool m_initialized;

    void Start() { Initialize(); }
    /// <summary>
    /// A flag keeps setup to one run, since both OnEnable and Start call it; the Rigidbody may sit
    /// on a parent.
    /// </summary>
    void Initialize() { if (!m_initialized) { m_rigidbody = GetComponentInParent<Rigidbody>(); m_transform = transform; m_baseDrag = m_rigidbody.drag; m_baseAngularDrag = m_rigidbody.angularDrag; BuildVoxels(); m_initialized = true; } }
    /// <summary>
    /// Unity calls OnEnable before Start, so setup runs here first; resetting drag removes any
    /// extra drag left by earlier FixedUpdate steps.
    /// </summary>
    void OnEnable() { Initialize(); m_rigidbody.drag = m_baseDrag; m_rigidbody.angularDrag = m_baseAngularDrag; }

    void BuildVoxels()
    {
        Collider shape = GetComponent<Collider>(); Bounds bounds = shape.bounds;
        if (m_voxels == null) m_voxels = new List<Voxel>(); else m_voxels.Clear();
        Voxel voxel; float halfSize = m_voxelSize * 0.5f;
        // The bounds are padded by half a voxel on each side. Example with voxel size 0.5 and
        // local x from -1 to 1: minX is -1.25, maxX is 1.25, countX is 2.5/0.5 = 5, and the
        // samples sit at -1.25, -0.75, -0.25, 0.25 and 0.75.
        Vector3 localMin = m_transform.InverseTransformPoint(bounds.min), localMax = m_transform.InverseTransformPoint(bounds.max);
        float minX = Mathf.Min(localMin.x, localMax.x) - halfSize, minY = Mathf.Min(localMin.y, localMax.y) - halfSize, minZ = Mathf.Min(localMin.z, localMax.z) - halfSize;
        float maxX = Mathf.Max(localMin.x, localMax.x) + halfSize, maxY = Mathf.Max(localMin.y, localMax.y) + halfSize, maxZ = Mathf.Max(localMin.z, localMax.z) + halfSize;
        int countX = Mathf.CeilToInt((maxX - minX) / m_voxelSize), countY = Mathf.CeilToInt((maxY - minY) / m_voxelSize), countZ = Mathf.CeilToInt((maxZ - minZ) / m_voxelSize);
        bool[,,] inside = new bool[countX, countY, countZ];
        // A sample counts as inside when Collider.ClosestPoint lands within about 0.03 units of
        // it, which holds inside the collider and just at its surface.
        for (int x = 0; x < countX; x++) for (int y = 0; y < countY; y++) for (int z = 0; z < countZ; z++) { Vector3 localPoint = new Vector3(minX + x * m_voxelSize, minY + y * m_voxelSize, minZ + z * m_voxelSize); Vector3 worldPoint = m_transform.TransformPoint(localPoint); inside[x, y, z] = (shape.ClosestPoint(worldPoint) - worldPoint).sqrMagnitude < 0.001f; }
        float voxelVolume = m_voxelSize * m_voxelSize * m_voxelSize, totalVolume = 0f;
        for (int x = 0; x < countX; x++) for (int y = 0; y < countY; y++) for (int z = 0; z < countZ; z++) if (inside[x, y, z]) { Vector3 localPoint = new Vector3(minX + x * m_voxelSize, minY + y * m_voxelSize, minZ + z * m_voxelSize); voxel = new Voxel(); voxel.localSpace = localPoint; voxel.mass = 1; voxel.volume = voxelVolume; voxel.submerged = false; m_voxels.Add(voxel); totalVolume += voxel.volume; }
        // When no sample is inside, one voxel at the bounds centre is added, so the total volume
        // is never zero for the division below.
        if (m_voxels.Count == 0) { voxel = new Voxel(); voxel.localSpace = m_transform.InverseTransformPoint(shape.bounds.center); voxel.mass = 1; voxel.volume = voxelVolume; voxel.submerged = false; m_voxels.Add(voxel); totalVolume += voxel.volume; }
        m_inverseTotalVolume = 1f / totalVolume;
    }
    
    void FixedUpdate()
    {
        float submergedVolume = 0f, averageDepth = 0f; RaycastHit hit;
        // Water is found only between 15 units above and 5 units below the object; trigger
        // colliders are ignored.
        if (Physics.Raycast(m_transform.position + new Vector3(0, 15f, 0), Vector3Presets.Down, out hit, 20f, m_waterLayerMask, QueryTriggerInteraction.Ignore))
        {
            float waterHeight = hit.point.y + Mathf.Sin(GameTimeController.GameTime * 3f) * 0.03f + Mathf.Cos(GameTimeController.GameTime * 3.6f) * 0.02f;
            Vector3 worldSpace;
            Vector3 forcePoint = Vector3Presets.Zero;
            // Physics.gravity.y is negative, so the negation below gives lift. Example: gravity
            // -9.81, density 1, depth 0.1 and volume 0.008 give about 0.0078.
            float totalForce = 0f, depth = 0f, force = 0f, forceScale = Physics.gravity.y / m_density;
            for (int i = 0; i < m_voxels.Count; i++)
            {
                worldSpace = m_transform.TransformPoint(m_voxels[i].localSpace);
                depth = waterHeight - worldSpace.y;
                if (depth > 0f)
                {
                    force = -depth * m_voxels[i].volume * forceScale;
                    submergedVolume += m_voxels[i].volume;
                    // The first submerged voxel sets the point. Later ones pull it toward
                    // themselves by their share of the total including their own force.
                    if (totalForce > 0f) forcePoint = Vector3.Lerp(forcePoint, worldSpace, force / (totalForce + force));
                    else forcePoint = worldSpace;
                    totalForce += force;
                }
                // Depths above the water are negative and still counted; the average stays 0 when
                // the raycast misses.
                averageDepth += depth;
            }
            averageDepth /= m_voxels.Count;
            if (totalForce > 0) m_rigidbody.AddForceAtPosition(new Vector3(0f, totalForce, 0f), forcePoint);
        }
        // Example: an average depth of 2 gives 0.4, and half the volume submerged at speed 2 adds
        // 0.7, so the drag target is base + 1.32 and the angular drag target is base + 1.65.
        float extraDrag = Mathf.Clamp01(averageDepth * 0.2f) + submergedVolume * m_inverseTotalVolume * m_rigidbody.velocity.magnitude * 0.7f;
        m_rigidbody.drag = MathHelpers.SmoothLerp(m_rigidbody.drag, m_baseDrag + extraDrag * 1.2f, 0.8f, GameTimeController.DeltaTime);
        m_rigidbody.angularDrag = MathHelpers.SmoothLerp(m_rigidbody.angularDrag, m_baseAngularDrag + extraDrag * 1.5f, 0.8f, GameTimeController.DeltaTime);
    }
    void OnDrawGizmosSelected()
    {
        // Nothing is drawn before the voxels are built; each cube is drawn at 90% size, which
        // leaves gaps between neighbours.
        if (m_voxels != null) { Vector3 cubeSize = Vector3.one * m_voxelSize * 0.9f; for (int i = 0; i < m_voxels.Count; i++) { Gizmos.DrawCube(m_transform.TransformPoint(m_voxels[i].localSpace), cubeSize); } }
    }
}
