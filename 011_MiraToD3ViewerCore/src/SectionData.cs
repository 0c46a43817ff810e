/*
 * Holds a series of section values, each paired with an X and a Y coordinate, in three parallel
 * arrays whose equal length is fixed at construction. SetData fills one index across all three,
 * Reverse flips them together and Clone copies them deeply, so indices stay aligned. Minimum and
 * maximum are cached lazily, and GetAverage combines several series index by index.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.D3Viewer.Core;

public class SectionData : ICloneable
{
    private bool m_bXTarget;

    private int[] m_iSections;

    private int[] m_iXAxis;

    private int[] m_iYAxis;

    /// <summary>
    /// A value of int.MaxValue here means not yet computed; the constructor sets these sentinels.
    /// </summary>
    private int m_iMin;

    private int m_iMax;

    public int Count => m_iSections?.Length ?? 0;

    public int[] Sections => m_iSections;

    public int[] XAxis => m_iXAxis;

    public int[] YAxis => m_iYAxis;

    public bool XTarget
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get
        {
            return m_bXTarget;
        }
        [param: MarshalAs(UnmanagedType.U1)]
        set
        {
            m_bXTarget = value;
        }
    }

    public int MinSection
    {
        get
        {
            // The first read scans the array and stores the minimum. An empty array leaves the
            // sentinel, so int.MaxValue is returned. Later SetData calls do not reset the cache.
            if (m_iMin == int.MaxValue)
            {
                int num = 0;
                int[] iSections = m_iSections;
                if (0 < iSections.Length)
                {
                    int min = int.MaxValue;
                    do
                    {
                        int section = iSections[num];
                        if (min > section)
                        {
                            min = (m_iMin = section);
                        }
                        num++;
                    }
                    while (num < iSections.Length);
                }
            }
            return m_iMin;
        }
    }

    public int MaxSection
    {
        get
        {
            // Mirrors MinSection; on empty data, int.MinValue is returned.
            if (m_iMax == int.MinValue)
            {
                int num = 0;
                int[] iSections = m_iSections;
                if (0 < iSections.Length)
                {
                    int max = int.MinValue;
                    do
                    {
                        int section = iSections[num];
                        if (max < section)
                        {
                            max = (m_iMax = section);
                        }
                        num++;
                    }
                    while (num < iSections.Length);
                }
            }
            return m_iMax;
        }
    }

    public static int[] GetAverage(SectionData[] sectionDatas)
    {
        int num = 0;
        // The output length comes from the first series, so every other series must have at least
        // that many entries; an empty input array throws here.
        int[] array = new int[sectionDatas[0].Count];
        num = 0;
        if (0 < array.Length)
        {
            do
            {
                int dataIndex = 0;
                int sum = 0;
                int validCount = 0;
                for (int i = sectionDatas.Length; dataIndex < i; dataIndex++)
                {
                    int section = sectionDatas[dataIndex].m_iSections[num];
                    // Negative values count as missing and are left out of the average.
                    if (section >= 0)
                    {
                        sum += section;
                        validCount++;
                    }
                }
                // Example: 10, -1 and 15 give a sum of 25 over 2 valid values, and integer
                // division yields 12; if all values are negative, the result is 0.
                array[num] = ((validCount <= 0) ? 0 : (sum / validCount));
                num++;
            }
            while (num < array.Length);
        }
        return array;
    }

    public SectionData(int iDataCount, [MarshalAs(UnmanagedType.U1)] bool bXTarget)
    {
        m_iSections = new int[iDataCount];
        m_iXAxis = new int[iDataCount];
        m_iYAxis = new int[iDataCount];
        m_bXTarget = bXTarget;
        m_iMax = int.MinValue;
        m_iMin = int.MaxValue;
    }

    public virtual object Clone()
    {
        bool xTarget = m_bXTarget;
        // The new instance starts with fresh min and max sentinels, so its cache is recomputed on
        // demand.
        SectionData sectionData = new SectionData(m_iSections.Length, xTarget);
        int[] iSections = sectionData.m_iSections;
        Array.Copy(m_iSections, iSections, iSections.Length);
        int[] iXAxis = sectionData.m_iXAxis;
        Array.Copy(m_iXAxis, iXAxis, iXAxis.Length);
        int[] iYAxis = sectionData.m_iYAxis;
        Array.Copy(m_iYAxis, iYAxis, iYAxis.Length);
        return sectionData;
    }

    /// <summary>
    /// Only the arrays' own bounds checks apply; iIndex must be below the constructed count.
    /// </summary>
    public void SetData(int iIndex, int iSection, int iX, int iY)
    {
        m_iSections[iIndex] = iSection;
        m_iXAxis[iIndex] = iX;
        m_iYAxis[iIndex] = iY;
    }

    internal void Reverse()
    {
        Array.Reverse(m_iSections);
        Array.Reverse(m_iXAxis);
        Array.Reverse(m_iYAxis);
    }
}
