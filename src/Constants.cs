/// <summary>
/// Physics layer numbers the scripts compare against.
/// </summary>
public static class Constants
{
    public enum Layers
    {
        Player = 8,
        Zombie = 17,
        CarDrill = 21,
    }
}
