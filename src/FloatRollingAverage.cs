using System;
using System.Diagnostics;
using UnityEngine;

/// <summary>
/// Ring buffer of the last PoolSize values; until it is full, the average also includes the initial
/// fill values.
/// </summary>
public class FloatRollingAverage : RollingAverage<float>
{
    float[] m_buffer;
    int m_bufferIndex;
    int m_poolSize;
    float m_poolSizeInv;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    float m_averageValue;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    float m_bufferValue;


    /// <summary>
    /// Returns calculated AverageValue.
    /// </summary>
    public float Average { get { return m_averageValue; } private set { m_averageValue = value; } }
    /// <summary>
    /// Returns the sum of all AverageValues in the Pool.
    /// </summary>
    public float Total { get { return m_bufferValue; } private set { m_bufferValue = value; } }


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
        Initialize(poolSize, 0);
    }

    /// <summary>
    /// Initializes AverageValue with a set initial value in the Pool.
    /// </summary>
    /// <param name="poolSize"></param>
    /// <param name="initialValue"></param>
    public void Initialize(int poolSize, float initialValue)
    {
        if (poolSize <= 0)
        {
            throw new ArgumentException("Pool size has to be larger than 0 for AverageValue initialization!");
        }

        m_poolSize = poolSize;
        // The reciprocal is stored once so each average is a multiplication; poolSize above 0 is
        // checked above.
        m_poolSizeInv = 1f / m_poolSize;

        m_buffer = new float[m_poolSize];

        m_bufferIndex = 0;

        Clear(initialValue);
    }


    /// <summary>
    /// Clears AverageValue with a set ClearValue.
    /// </summary>
    /// <param name="clearValue"></param>
    public void Clear(float clearValue)
    {
        // Add has no such check and indexes a null buffer if Initialize was never called.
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
    public float Add(float value)
    {
        // Overwrites the oldest entry; the index wraps, so with PoolSize 3 writes go to 0, 1, 2,
        // 0, and so on.
        m_buffer[m_bufferIndex] = value;

        m_bufferIndex++;
        if (m_bufferIndex >= m_poolSize)
        {
            m_bufferIndex = 0;
        }

        // The total is summed again from every slot on each Add, costing O(PoolSize), instead of
        // being kept as a running sum.
        float addedValue = 0;
        for (int i = 0; i < m_poolSize; i++)
        {
            addedValue += m_buffer[i];
        }

        Total = addedValue;
        Average = addedValue * m_poolSizeInv;

        return Average;
    }
}
