/*
 * Serializable trap record: a byte type and a short level, both starting at zero.
 */
using UnityEngine;

[System.Serializable]
public class TrapClass
{
    public byte type;
    public short level;

    public TrapClass()
    {
        type = 0;
        level = 0;
    }
}
