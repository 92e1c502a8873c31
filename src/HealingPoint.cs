using System.Collections.Generic;
using System;

/// <summary>
/// A big number stored in base 1000, lowest group first. Example: 1,234,567 gives [567, 234, 1],
/// biggistIndex 2, shown as "1.2B".
/// </summary>
public class HealingPoint
{
    int biggistIndex = 0;
    string degree = string.Empty;
    List<int> values = new List<int>();

    // initialize with 0
    public HealingPoint()
    {
        values.Add(0);
    }

    public HealingPoint(int hp)
    {
        // Starts at -1 so the first loop pass sets it to 0; a value of 0 still stores one group
        // [0].
        biggistIndex = -1;

        // divide numbers into each number
        while (true)
        {
            biggistIndex++;

            values.Add(hp % 1000);
            hp /= 1000;

            if (hp == 0)
                break;
        }

        SetDegree();
    }

    /// <summary>
    /// Keeps only two groups, so any lower groups of the source are lost; the groups below them
    /// are zero.
    /// </summary>
    public HealingPoint(SimpleHealingPoint hp)
    {
        biggistIndex = hp.biggistIndex;
        for (int i = 0; i < biggistIndex - 1; i++)
            values.Add(0);
        if (biggistIndex > 0)
            values.Add(hp.smallValue);
        values.Add(hp.bigValue);

        SetDegree();
    }

    public HealingPoint(int[] arr)
    {
        for (int i = 0; i < arr.Length; i++)
        {
            values.Add(arr[i]);

            // because biggist index doesn't need to be serialized, it recalculate
            // based on arrray non-zero.
            if (arr[i] != 0)
                biggistIndex = i;
        }

        SetDegree();
    }

    public int BiggistIndex { get { return biggistIndex; } set { biggistIndex = value; } }
    public List<int> Values { get { return values; } set { values = value; } }

    public void Add(HealingPoint other)
    {
        int otherBiggist = other.biggistIndex;
        // Pads with zeros until index otherBiggist exists.
        if (otherBiggist > values.Count - 1)
            for (int i = values.Count - 1; i < otherBiggist; i++)
                values.Add(0);

        if (otherBiggist > biggistIndex)
        {
            biggistIndex = otherBiggist;
            SetDegree();
        }

        // Only the top two groups of other are added; lower groups are ignored.
        values[otherBiggist] += other.values[otherBiggist];
        if (otherBiggist > 0)
        {
            values[otherBiggist - 1] += other.values[otherBiggist - 1];
            // The lower group carries first so its carry reaches the upper group before that is
            // checked.
            CarryCheck(otherBiggist - 1);
        }

        CarryCheck(otherBiggist);
    }

    public void Add(SimpleHealingPoint other)
    {
        int otherBiggist = other.biggistIndex;
        if (otherBiggist > values.Count - 1)
            for (int i = values.Count - 1; i < otherBiggist; i++)
                values.Add(0);

        if (otherBiggist > biggistIndex)
        {
            biggistIndex = otherBiggist;
            SetDegree();
        }

        values[otherBiggist] += other.bigValue;
        if (otherBiggist > 0)
        {
            values[otherBiggist - 1] += other.smallValue;
            CarryCheck(otherBiggist - 1);
        }

        CarryCheck(otherBiggist);
    }

    public bool IsBiggerOrEqualThan(SimpleHealingPoint other)
    {
        // first test, equal test
        if (biggistIndex == other.biggistIndex)
        {
            if (values[biggistIndex] == other.bigValue)
            {
                if (biggistIndex > 0)
                {
                    if (values[biggistIndex - 1] >= other.smallValue)
                        return true;
                    else
                        return false;
                }
                else
                    return true;
            }
            else if (values[biggistIndex] > other.bigValue)
                return true;
            else
                return false;
        }
        else if (biggistIndex > other.biggistIndex)
            return true;
        else
            return false;
    }

    public bool Subtract(SimpleHealingPoint other)
    {
        // first test, is healing point is enough to spend
        if (IsBiggerOrEqualThan(other) == true)
        {
            SubtractWithoutCheck(other);
            return true;
        }

        // lack of points
        return false;
    }

    public override string ToString()
    {
        // only writes single value
        string retval = values[biggistIndex].ToString();

        // write greater value of next index
        if (biggistIndex > 0)
            retval += "." + (values[biggistIndex - 1] / 100);

        // write degree that represens current index
        retval += degree;

        return retval;
    }

    void CarryCheck(int index)
    {
        int carry = values[index] / 1000;
        // compare with 1000, calculate carry to next index
        if (carry != 0)
        {
            // carry values[index + 1] by the amount
            values[index] -= (carry * 1000);

            if (index + 1 > values.Count - 1)
                values.Add(carry);
            else
                values[index + 1] += carry;

            // update biggist index if needed to
            if (index + 1 > biggistIndex)
            {
                biggistIndex = index + 1;
                SetDegree();
            }

            CarryCheck(index + 1);
        }
    }

    void SubtractWithoutCheck(SimpleHealingPoint other)
    {
        // subtract biggist index on this healing point
        values[other.biggistIndex] -= other.bigValue;

        if (other.biggistIndex > 0)
        {
            values[other.biggistIndex - 1] -= other.smallValue;

            if (values[other.biggistIndex - 1] < 0)
            {
                // -1 of biggist index value
                // -1 of small index value
                values[other.biggistIndex]--;

                // constrains value as 000 ~ 999
                values[other.biggistIndex - 1] += 1000;
            }
        }

        // subtract result normalization
        int index = other.biggistIndex;
        // Borrows upward until the group is non-negative; needs a larger group to exist, which the
        // check in Subtract ensures.
        while (values[index] < 0)
        {
            values[index + 1]--;
            values[index] += 1000;
            index++;
        }

        // biggest index normalization
        while (biggistIndex > 0 && values[biggistIndex] == 0)
        {
            biggistIndex--;
        }

        SetDegree();
    }

    // A,B,..., Z, AA, AB, ..., AZ, BA, .. , ZZ...until 99x010^5^9 would be great!
    void SetDegree()
    {
        degree = string.Empty;

        if (biggistIndex != 0)
        {
            // write deciding degree of values
            int firstIndex = ((biggistIndex - 1) / 26);
            int secondIndex = ((biggistIndex - 1) % 26);

            // Full Degree Check
            if (firstIndex > 26)
            {
                firstIndex = 26;
                secondIndex = 25;
            }

            // firstIndex 1 is A, so index 27 gives AA
            char firstChar = Convert.ToChar(firstIndex + 64);
            char secondChar = Convert.ToChar(secondIndex + 65);

            if (firstIndex > 0)
                degree += firstChar;

            degree += secondChar;
        }
    }
}
