/// <summary>
/// Two enums: snake states Alive and Death, and the single style Default.
/// </summary>
public enum StateSnake
{
    Alive,
    Death
}

public enum StyleSnake
{
    Default
}
