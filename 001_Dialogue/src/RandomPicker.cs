/*
 * Picks an index at random, weighted by each item's probability, using prefix sums and a binary
 * search.
 */
using UnityEngine;
public class RandomPicker {
    private float totalProbability;
    private float[] picks = new float[0];

    public RandomPicker(IRandomPickerItem[] items) {
        Update(items);
    }

    /// <summary>
    /// picks[i] is the sum of the weights before item i. For example, weights 2, 1, 3 give picks 0,
    /// 2, 3 and a total of 6.
    /// </summary>
    public float Update(IRandomPickerItem[] items) {
        float p = 0;
        if (items != null) {
            picks = new float[items.Length];
            for (int i = 0; i < items.Length; i++) {
                picks[i] = p;
                p += items[i].GetProbability();
            }
        }
        totalProbability = p;
        return totalProbability;
    }

    /// <summary>
    /// Returns -1 when the total is 0, which includes null or empty items.
    /// </summary>
    public int Pick() {
        return totalProbability != 0 ? Pick(Random.value * totalProbability, 0, picks.Length - 1) : -1;
    }

    /// <summary>
    /// Binary search for the last start value at or below pick. With picks 0, 2, 3, a pick of 2.5
    /// returns index 1.
    /// </summary>
    private int Pick(float pick, int min, int max) {
        int middle = (min + max) / 2;
        if (picks[middle] > pick) {
            return Pick(pick, min, middle - 1);
        } else if (middle + 1 <= max && picks[middle + 1] <= pick) {
            return Pick(pick, middle + 1, max);
        } else {
            return middle;
        }
    }
}
