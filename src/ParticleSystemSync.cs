using UnityEngine;

/// <summary>
/// Copies up to m_particleCount live particles from a ParticleSystem into the water shader array
/// each frame; any extra particles are dropped.
/// </summary>
public class ParticleSystemSync : MonoBehaviour
{

    #region Inspector Variables

    [SerializeField]
    private int m_particleCount = 100;

    [SerializeField]
    private ParticleSystem m_particleSystem;

    [SerializeField]
    private Material[] m_targetMaterials; // Materials to bind the particles to

    #endregion

    // GPU Communication Buffers
    private Vector4[] m_gpuParticles; // (Pos, Pos, Lifetime, Direction)

    // GPU Communication Identifiers
    private int m_waterParticlesID;
    private int m_particleCountID;

    // Use this for initialization
    void Start()
    {
        // Initialize particle buffer
        m_gpuParticles = new Vector4[m_particleCount];

        // Initialize particle arrays
        for (int i = 0; i < m_particleCount; i++)
        {
            // Particle x,z position, Lifetime is 0
            m_gpuParticles[i] = new Vector4(0, 0, 0, 0);
        }

        // Shader values
        m_waterParticlesID = Shader.PropertyToID("_WaterParticles");
        m_particleCountID = Shader.PropertyToID("_ParticleCount");

        // Initialize shader particle buffers
        for (int i = 0; i < m_targetMaterials.Length; ++i)
        {
            m_targetMaterials[i].SetInt(m_particleCountID, m_particleCount);
        }
    }

    void Update()
    {
        // Fetch Particles from ParticleSystem
        var particles = new ParticleSystem.Particle[m_particleSystem.particleCount];
        // Allocates a new array every frame, sized to the system's current particle count.
        int numParticlesAlive = m_particleSystem.GetParticles(particles);

        // Slots beyond the live particles are zeroed so particles from the previous frame don't
        // linger in the shader.
        for (int i = 0; i < m_particleCount; i++)
        {
            if (i < numParticlesAlive)
            {
                // Particle x,z position
                m_gpuParticles[i].x = particles[i].position.x;
                // World z goes into the y component because the shader works on the XZ plane.
                m_gpuParticles[i].y = particles[i].position.z;

                // Lifetime
                m_gpuParticles[i].z = particles[i].remainingLifetime;

                // Red ColorValue decides velocity direction
                float red = particles[i].startColor.r / 255f;
                // Only the sign reaches the shader; red exactly 0.5 counts as negative.
                m_gpuParticles[i].w = red > 0.5f ? 1 : -1; // Red > 0.5 -> Positive, Red <= 0.5 -> Negative
            }
            else
            {
                // Particle x,z position
                m_gpuParticles[i].x = 0;
                // The w component is left unchanged here; a lifetime of 0 hides the slot instead.
                m_gpuParticles[i].y = 0;

                // Lifetime is 0 / Hide outside of Particle System
                m_gpuParticles[i].z = 0;
            }
        }

        // Bind the particle values with the material
        for (int i = 0; i < m_targetMaterials.Length; ++i)
        {
            m_targetMaterials[i].SetVectorArray(m_waterParticlesID, m_gpuParticles);
        }
    }
}
