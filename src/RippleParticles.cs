using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools a fixed number of ripple particles on the XZ plane, moves and bounces them inside m_area,
/// fades their lifetime from 1 to 0 and pushes the whole array to every target material each frame.
/// </summary>
public class RippleParticles : MonoBehaviour
{

    #region Inspector Variables

    /// <summary>
    /// The arrays and the shader's _ParticleCount are sized from this value once in Start, so
    /// changing it later has no effect.
    /// </summary>
    [SerializeField]
    private int m_particleCount = 100;

    [SerializeField]
    private float m_startParticles = 5;

    [SerializeField]
    [Range(0, .99f)]
    private float m_speedVariance; // %


    [SerializeField]
    private float m_speed = 1f; // m/sec

    [SerializeField]
    private float m_lifeTime = 10f; // seconds


    [SerializeField]
    private Rect m_area; // Edge Boundary Area



    [SerializeField]
    private Material[] m_targetMaterials; // Materials to bind the particles to

    #endregion

    // GPU Communication Buffers
    private Vector4[] m_gpuParticles; // (Pos, Pos, Lifetime, 0)
    /// <summary>
    /// Indexed in step with m_gpuParticles; the speed is kept on the CPU side only and never sent
    /// to the shader.
    /// </summary>
    private Vector2[] m_cpuParticles; // (Velocity, Velocity)

    // Pooling
    private List<int> m_activeParticleIndices;
    /// <summary>
    /// Every index from 0 to m_particleCount - 1 is in exactly one of the two lists at all times.
    /// </summary>
    private List<int> m_inactiveParticleIndices;

    // GPU Communication Identifiers
    private int m_waterParticlesID;
    private int m_particleCountID;

    // Calculated from m_lifeTime
    private float m_velocityFade = 0.1f;

    // Use this for initialization
    void Start()
    {
        // Initialize particle buffer
        m_gpuParticles = new Vector4[m_particleCount]; // (x, z, Lifetime, 0)
        m_cpuParticles = new Vector2[m_particleCount]; // (Velocity.x, Velocity.z)

        // Initialize particle indices lists.
        // At start all particles are inactive
        m_activeParticleIndices = new List<int>(m_particleCount);
        m_inactiveParticleIndices = new List<int>(m_particleCount);

        // Set VelocityFade
        m_velocityFade = 1 / m_lifeTime;

        // Initialize particle arrays
        for (int i = 0; i < m_particleCount; i++)
        {
            // Place a number of particles (float the water)
            if (i < m_startParticles)
            {
                // Random velocity based on MainSpeed and the speedMultiplier that can be set in inspector
                Vector2 velocity = Random.insideUnitCircle * m_speed * Random.Range(1 - m_speedVariance, 1 + m_speedVariance);

                // Particle x,z position, Lifetime is 1 (Lifetime ranges from 0 to 1)
                m_gpuParticles[i] = new Vector4(
                    Random.Range(m_area.xMin, m_area.xMax),
                    Random.Range(m_area.yMin, m_area.yMax),
                    1,
                    0);

                m_cpuParticles[i] = new Vector2(velocity.x, velocity.y);
                m_activeParticleIndices.Add(i);
            }
            else
            {
                // Particle x,z position, Lifetime is 0
                m_gpuParticles[i] = new Vector4(0, 0, 0, 0);

                // No Velocity
                m_cpuParticles[i] = new Vector2(0, 0);
                m_inactiveParticleIndices.Add(i);
            }
        }

        // Shader values
        m_waterParticlesID = Shader.PropertyToID("_WaterParticles");
        m_particleCountID = Shader.PropertyToID("_ParticleCount");

        // Initialize shader particle buffers
        for (int i = 0; i < m_targetMaterials.Length; ++i)
        {
            // Set once at startup; the shader reads this many entries from _WaterParticles.
            m_targetMaterials[i].SetInt(m_particleCountID, m_particleCount);
        }
    }

    /// <summary>
    /// Emits particleAmount particles evenly spaced around a circle at position, with each one's
    /// speed scaled by the variance.
    /// </summary>
    private void SpawnInRadius(Vector2 position, int particleAmount)
    {
        // Check if the number of particles to spawn is over the amount of inactive particles
        if (m_inactiveParticleIndices.Count < particleAmount)
        {
            Debug.Log("Particle System full");
            return;
        }

        Vector2 velocity;
        float angle;

        // Random initial rotation to prevent all particles from shooting out in same formation on contact
        float angleOffset = Random.Range(0f, 3.1415f);

        // Iterate through the number of particles to emit
        for (int i = 0; i < particleAmount; ++i)
        {
            // Compute the angle to emit this particle in
            angle = ((float)i / particleAmount) * 2 * Mathf.PI + angleOffset;

            // Calculate circle emission vector and apply a speed variance
            velocity = new Vector2(Mathf.Sin(angle), Mathf.Cos(angle))
                * m_speed
                * Random.Range(1 - m_speedVariance, 1 + m_speedVariance);

            // Get a unused particle from the inactive particle indices list
            int particleIndex = m_inactiveParticleIndices[0];

            // Set the particle position.
            // Half the speed has been added to prevent the particles from spawning within the Hitbox.
            m_gpuParticles[particleIndex] = new Vector4(
                position.x + velocity.x * 0.5f,
                position.y + velocity.y * 0.5f,
                1, 0);

            m_cpuParticles[particleIndex] = new Vector2(velocity.x, velocity.y);

            // Set the particle as active
            m_activeParticleIndices.Add(particleIndex);
            // Always takes slot 0, so free indices are reused in the order they were returned.
            m_inactiveParticleIndices.RemoveAt(0);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Emit Particles with Mouse Click
        if (Input.GetMouseButtonDown(0))
        {
            // The mouse click spawns a burst before the particles are moved, so new particles
            // already move in the same frame.
            OnEmitParticles();
        }

        // Run through and move active particles
        int particleIndex;
        // Lifetime falls by 1/m_lifeTime per second, so with m_lifeTime 10 a particle fades from 1
        // to 0 in about 10 seconds.
        float lifeTimeVelocity = Time.deltaTime * m_velocityFade;

        for (int i = 0; i < m_activeParticleIndices.Count; i++)
        {
            // Get the active particle index
            particleIndex = m_activeParticleIndices[i];

            // Decrement the lifetime of the particle
            m_gpuParticles[particleIndex].z = Mathf.Max(0, m_gpuParticles[particleIndex].z-lifeTimeVelocity);

            // Check if the particle is still alive
            if (m_gpuParticles[particleIndex].z > 0.0001) // !dying
            {
                // Update the position on the plane (x,z)
                // Is known as the pos.xy()
                m_gpuParticles[particleIndex].x += m_cpuParticles[particleIndex].x * Time.deltaTime;
                m_gpuParticles[particleIndex].y += m_cpuParticles[particleIndex].y * Time.deltaTime;

                // Check boundaries and move it back within collisions
                if (m_gpuParticles[particleIndex].x < m_area.xMin)
                {
                    // Reflecting the velocity and clamping the position makes the particle bounce
                    // off the edge instead of crossing it.
                    m_cpuParticles[particleIndex].x *= -1;
                    m_gpuParticles[particleIndex].x = m_area.xMin;
                }
                else if (m_gpuParticles[particleIndex].x > m_area.xMax)
                {
                    m_cpuParticles[particleIndex].x *= -1;
                    m_gpuParticles[particleIndex].x = m_area.xMax;
                }


                // X and Y are checked separately so a particle hitting a corner reflects on both
                // axes in the same frame.
                if (m_gpuParticles[particleIndex].y < m_area.yMin)
                {
                    m_cpuParticles[particleIndex].y *= -1;
                    m_gpuParticles[particleIndex].y = m_area.yMin;
                }
                else if (m_gpuParticles[particleIndex].y > m_area.yMax)
                {
                    m_cpuParticles[particleIndex].y *= -1;
                    m_gpuParticles[particleIndex].y = m_area.yMax;
                }

            }
            else // Particle is considered dead and is returned to the pool
            {
                // Removing at i shifts the later entries down, so i is decremented to revisit the
                // same slot and skip nothing.
                m_activeParticleIndices.RemoveAt(i);
                m_inactiveParticleIndices.Add(particleIndex);
                i--;
            }
        }

        // Bind the particle values with the material
        for (int i = 0; i < m_targetMaterials.Length; ++i)
            m_targetMaterials[i].SetVectorArray(m_waterParticlesID, m_gpuParticles);
    }

    private void OnEmitParticles()
    {
        // Cast mouse ray
        Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
        // Distance along the ray to the plane y = 0; a ray parallel to that plane makes this
        // divide by zero.
        float rayDistance = mouseRay.origin.y / -mouseRay.direction.y;

        Debug.DrawLine(mouseRay.origin, mouseRay.origin + mouseRay.direction * rayDistance, Color.red, 2f);
        Debug.DrawRay(mouseRay.origin, mouseRay.direction, Color.green, 2f);
        Debug.Log(mouseRay.origin + mouseRay.direction * rayDistance);

        // Ray x and z at that distance become the 2D spawn point, where Vector2.y holds world z.
        SpawnInRadius(new Vector2(mouseRay.origin.x + mouseRay.direction.x*rayDistance, mouseRay.origin.z + mouseRay.direction.z * rayDistance), 40);
    }

    void OnGUI()
    {
        GUILayout.Label("Active: " + m_activeParticleIndices.Count + "\nInactive: " + m_inactiveParticleIndices.Count);
    }
}
