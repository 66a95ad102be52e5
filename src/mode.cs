/// <summary>
/// Two-value enum that tells a Game state from a Status state.
/// </summary>
public enum mode
{
    Game,
    Status
}
