/*
 * Serializable container of four int arrays with eight entries each; the constructor gives every
 * instance fresh zero-filled arrays.
 */
using UnityEngine;

[System.Serializable]
public class UnlockedUpdateLevels
{
    public int[] miniCooper = new int[8];
    public int[] porshce = new int[8];
    public int[] mercedes = new int[8];
    public int[] dodge = new int[8];

    public UnlockedUpdateLevels()
    {
        miniCooper = new int[8];
        porshce = new int[8];
        mercedes = new int[8];
        dodge = new int[8];
    }
}
