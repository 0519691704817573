/*
 * Holds jagged arrays of 2D float tables and integer prices.
 */
using UnityEngine;

public class CarUpdateData {
    public float[][,] updateData;
    public int[][] updatePrices;
}
