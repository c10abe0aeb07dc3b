/*
 * A sound clip that a random picker can choose, using probability as its weight. It draws a random
 * pause from its range, and orders itself against other clips by the wait time last stored in
 * waitTime.
 */
using System;
using UnityEngine;

[Serializable]
public class RandomSoundClip : SoundClip, IComparable<RandomSoundClip>, IRandomPickerItem
{
    public float probability = 1.0f;    
    public float initialPauseMin = 0.0f;
    public float initialPauseMax = 10.0f;

    [HideInInspector]
    public float waitTime;

    public override void Init(GameObject gameObject)
    {        
        base.Init(gameObject);
        waitTime = CalculateWaitTime();
    }

    public float CalculateWaitTime()
    {
        // With float arguments both ends can be returned; with the defaults this gives a pause of
        // 0 to 10 seconds.
        return UnityEngine.Random.Range(initialPauseMin, initialPauseMax);
    }

    public float GetProbability()
    {
        return probability;
    }

    public override void Validate()
    {
        base.Validate();
        initialPauseMin = Mathf.Max(0.0f, initialPauseMin);
        // Min is clamped first, so max is compared with the corrected min; e.g. min -2, max -1
        // become 0 and 0.
        initialPauseMax = Mathf.Max(initialPauseMin, initialPauseMax);
    }

    #region IComparable<RandomSoundClip> Members

    public int CompareTo(RandomSoundClip other)
    {
        return this.waitTime.CompareTo(other.waitTime);
    }

    #endregion
}
