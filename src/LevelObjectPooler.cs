/*
 * Holds nothing but references to the pools for three crate variants and three wood plank
 * variants.
 */
using UnityEngine;

public class LevelObjectPooler : MonoBehaviour
{
    public ObjectPooler crate1OP;
    public ObjectPooler crate2OP;
    public ObjectPooler crate3OP;

    public ObjectPooler woodPlank1OP;
    public ObjectPooler woodPlank2OP;
    public ObjectPooler woodPlank3OP;
}
