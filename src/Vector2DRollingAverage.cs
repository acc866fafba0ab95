using System;
using System.Diagnostics;
using UnityEngine;

using Pelnevia.Framework;

/// <summary>
/// Rolling average of Vector2D, which is read here through its x and z components.
/// </summary>
public class Vector2DRollingAverage : RollingAverage<Vector2D>
{
    Vector2D[] m_buffer;
    int m_bufferIndex;
    int m_poolSize;
    float m_poolSizeInv;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Vector2D m_averageValue;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Vector2D m_bufferValue;


    /// <summary>
    /// Returns calculated AverageValue.
    /// </summary>
    public Vector2D Average { get { return m_averageValue; } private set { m_averageValue = value; } }
    /// <summary>
    /// Returns the sum of all AverageValues in the Pool.
    /// </summary>
    public Vector2D Total { get { return m_bufferValue; } private set { m_bufferValue = value; } }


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
        // Starts from default(Vector2D) as the fill value.
        Initialize(poolSize, default(Vector2D));
    }

    /// <summary>
    /// Initializes AverageValue with a set initial value in the Pool.
    /// </summary>
    /// <param name="poolSize"></param>
    /// <param name="initialValue"></param>
    public void Initialize(int poolSize, Vector2D initialValue)
    {
        if (poolSize <= 0)
        {
            throw new ArgumentException("Pool size has to be larger than 0 for AverageValue initialization!");
        }

        m_poolSize = poolSize;
        m_poolSizeInv = 1f / m_poolSize;

        m_buffer = new Vector2D[m_poolSize];

        m_bufferIndex = 0;

        Clear(initialValue);
    }


    /// <summary>
    /// Clears AverageValue with a set ClearValue.
    /// </summary>
    /// <param name="clearValue"></param>
    public void Clear(Vector2D clearValue)
    {
        // Add has no such guard and requires Initialize to have run before it.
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
    public Vector2D Add(Vector2D value)
    {
        // Overwrites the oldest sample, then advances the index, wrapping to 0 at PoolSize.
        m_buffer[m_bufferIndex] = value;

        m_bufferIndex++;
        if (m_bufferIndex >= m_poolSize)
        {
            m_bufferIndex = 0;
        }

        float x = 0;
        float z = 0;
        // Only x and z are summed and rebuilt into the total.
        for (int i = 0; i < m_poolSize; i++)
        {
            x += m_buffer[i].x;
            z += m_buffer[i].z;
        }
        Total = new Vector2D(x, z);
        // Relies on Vector2D supporting multiplication by a float; for example, PoolSize 4 scales
        // the total by 0.25.
        Average = Total * m_poolSizeInv;

        return Average;
    }
}
