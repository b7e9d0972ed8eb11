/// <summary>
/// Three join options used elsewhere in the program: Fill, Weld and None.
/// </summary>
public enum Joins
{
    Fill,
    Weld,
    None
};
