using System;
using System.Diagnostics;
using UnityEngine;

/// <summary>
/// Rolling average of Vector3 over PoolSize samples held in a ring buffer.
/// </summary>
public class Vector3RollingAverage : RollingAverage<Vector3>
{
    Vector3[] m_buffer;
    int m_bufferIndex;
    int m_poolSize;
    float m_poolSizeInv;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Vector3 m_averageValue;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Vector3 m_bufferValue;


    /// <summary>
    /// Returns calculated AverageValue.
    /// </summary>
    public Vector3 Average { get { return m_averageValue; } private set { m_averageValue = value; } }
    /// <summary>
    /// Returns the sum of all AverageValues in the Pool.
    /// </summary>
    public Vector3 Total { get { return m_bufferValue; } private set { m_bufferValue = value; } }


    /// <summary>
    /// Returns the PoolSize of this Pool.
    /// </summary>
    public int PoolSize { get { return m_poolSize; } }


    /// <summary>
    /// Initializes AverageValue without a initial value in the Pool.
    /// </summary>
    /// <param name="poolSize"></param>
    public void Initialize(int poolSize)
    {
        Initialize(poolSize, Vector3.zero);
    }

    /// <summary>
    /// Initializes AverageValue with a set initial value in the Pool.
    /// </summary>
    /// <param name="poolSize"></param>
    /// <param name="initialValue"></param>
    public void Initialize(int poolSize, Vector3 initialValue)
    {
        if (poolSize <= 0)
        {
            throw new ArgumentException("Pool size has to be larger than 0 for AverageValue initialization!");
        }

        m_poolSize = poolSize;
        // Cached reciprocal; poolSize is checked above to be greater than 0.
        m_poolSizeInv = 1f / m_poolSize;

        m_buffer = new Vector3[m_poolSize];

        m_bufferIndex = 0;

        Clear(initialValue);
    }


    /// <summary>
    /// Clears AverageValue with a set ClearValue.
    /// </summary>
    /// <param name="clearValue"></param>
    public void Clear(Vector3 clearValue)
    {
        // Add skips this guard and requires Initialize to have run before it.
        if (m_buffer == null)
        {
            throw new NullReferenceException("AverageValue has to be initialized before it can be cleared.");
        }

        for (int i = 0; i < m_poolSize; i++)
        {
            m_buffer[i] = clearValue;
        }
        Total = clearValue * m_poolSize;
        Average = clearValue;
    }


    /// <summary>
    /// Ejects the last AverageValue and inserts the new Value. AverageValue is calculated and returned.
    /// </summary>
    /// <param name="value"></param>
    /// <returns>The calculated AverageValue</returns>
    public Vector3 Add(Vector3 value)
    {
        // Overwrites the oldest sample, then advances the index, wrapping to 0 at PoolSize.
        m_buffer[m_bufferIndex] = value;

        m_bufferIndex++;
        if (m_bufferIndex >= m_poolSize)
        {
            m_bufferIndex = 0;
        }

        float x = 0;
        float y = 0;
        float z = 0;
        // Sums each axis over every slot, including ones still holding the clear value.
        for (int i = 0; i < m_poolSize; i++)
        {
            x += m_buffer[i].x;
            y += m_buffer[i].y;
            z += m_buffer[i].z;
        }
        Total = new Vector3(x, y, z);
        // Example: PoolSize 2 with (0,0,0) and (2,4,6) gives an Average of (1,2,3).
        Average = Total * m_poolSizeInv;

        return Average;
    }
}
