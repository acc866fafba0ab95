using System;
using System.Diagnostics;
using UnityEngine;

/// <summary>
/// Integer ring buffer; Total and Average are rounded from a float sum.
/// </summary>
public class IntRollingAverage : RollingAverage<int>
{
    int[] m_buffer;
    int m_bufferIndex;
    int m_poolSize;
    float m_poolSizeInv;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    int m_averageValue;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    int m_bufferValue;


    /// <summary>
    /// Returns calculated AverageValue.
    /// </summary>
    public int Average { get { return m_averageValue; } private set { m_averageValue = value; } }
    /// <summary>
    /// Returns the sum of all AverageValues in the Pool.
    /// </summary>
    public int Total { get { return m_bufferValue; } private set { m_bufferValue = value; } }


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
    public void Initialize(int poolSize, int initialValue)
    {
        if (poolSize <= 0)
        {
            throw new ArgumentException("Pool size has to be larger than 0 for AverageValue initialization!");
        }

        m_poolSize = poolSize;
        // Stored once so each Add multiplies instead of dividing.
        m_poolSizeInv = 1f / m_poolSize;

        m_buffer = new int[m_poolSize];

        m_bufferIndex = 0;

        Clear(initialValue);
    }


    /// <summary>
    /// Clears AverageValue with a set ClearValue.
    /// </summary>
    /// <param name="clearValue"></param>
    public void Clear(int clearValue)
    {
        // Add does not check this and fails on a null buffer if called before Initialize.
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
    public int Add(int value)
    {
        // Overwrites the oldest slot, then advances the index, wrapping to 0 at PoolSize.
        m_buffer[m_bufferIndex] = value;

        m_bufferIndex++;
        if (m_bufferIndex >= m_poolSize)
        {
            m_bufferIndex = 0;
        }

        // Sums in float, so very large ints lose precision, though the sum itself cannot overflow
        // int.
        float addedValue = 0;
        for (int i = 0; i < m_poolSize; i++)
        {
            addedValue += m_buffer[i];
        }

        Total = Mathf.RoundToInt(addedValue);
        // Rounds to the nearest int; for example values 1, 2 average to 1.5, which rounds to 2.
        Average = Mathf.RoundToInt(addedValue * m_poolSizeInv);

        return Average;
    }
}
