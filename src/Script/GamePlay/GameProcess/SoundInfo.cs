/*
 * Bundles one sound request into public, mutable fields: key, effect, source, special channel,
 * position vector and outside flag, each copied straight from the matching constructor argument.
 */
using UnityEngine;

public class SoundInfo
{
    public string key;
    public SoundEffect soundEffect;
    public SoundSource soundSource;
    public SpecialChannel specialChannel;
    public Vector3 vector;
    public bool isOutside;

    public SoundInfo(string key, SoundEffect soundEffect, SoundSource soundSource, SpecialChannel specialChannel, Vector3 vector, bool isOutside)
    {
        this.key = key;
        this.soundEffect = soundEffect;
        this.soundSource = soundSource;
        this.specialChannel = specialChannel;
        this.vector = vector;
        this.isOutside = isOutside;
    }
}
