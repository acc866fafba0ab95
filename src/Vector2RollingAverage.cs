using System;
using System.Diagnostics;
using UnityEngine;

/// <summary>
/// Rolling average of Vector2 over PoolSize samples held in a ring buffer.
/// </summary>
public class Vector2RollingAverage : RollingAverage<Vector2>
{
    Vector2[] m_buffer;
    int m_bufferIndex;
    int m_poolSize;
    float m_poolSizeInv;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Vector2 m_averageValue;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Vector2 m_bufferValue;


    /// <summary>
    /// Returns calculated AverageValue.
    /// </summary>
    public Vector2 Average { get { return m_averageValue; } private set { m_averageValue = value; } }
    /// <summary>
    /// Returns the sum of all AverageValues in the Pool.
    /// </summary>
    public Vector2 Total { get { return m_bufferValue; } private set { m_bufferValue = value; } }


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
        Initialize(poolSize, Vector2.zero);
    }

    /// <summary>
    /// Initializes AverageValue with a set initial value in the Pool.
    /// </summary>
    /// <param name="poolSize"></param>
    /// <param name="initialValue"></param>
    public void Initialize(int poolSize, Vector2 initialValue)
    {
        if (poolSize <= 0)
        {
            throw new ArgumentException("Pool size has to be larger than 0 for AverageValue initialization!");
        }

        m_poolSize = poolSize;
        // Cached reciprocal; the check above rules out division by zero.
        m_poolSizeInv = 1f / m_poolSize;

        m_buffer = new Vector2[m_poolSize];

        m_bufferIndex = 0;

        Clear(initialValue);
    }


    /// <summary>
    /// Clears AverageValue with a set ClearValue.
    /// </summary>
    /// <param name="clearValue"></param>
    public void Clear(Vector2 clearValue)
    {
        // Add has no such guard and needs Initialize to have run first.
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
    public Vector2 Add(Vector2 value)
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
        // Components are summed separately.
        for (int i = 0; i < m_poolSize; i++)
        {
            x += m_buffer[i].x;
            y += m_buffer[i].y;
        }
        Total = new Vector2(x, y);
        // Example: PoolSize 2 with (2,0) and (4,2) gives a Total of (6,2) and an Average of (3,1).
        Average = Total * m_poolSizeInv;

        return Average;
    }
}
