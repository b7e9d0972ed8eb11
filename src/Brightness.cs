/// <summary>
/// Two brightness options used elsewhere in the program: Fog or None.
/// </summary>
public enum Brightness
{
    Fog,
    None
}
