/// <summary>
/// Two line types used elsewhere in the program: Continuous or Discrete.
/// </summary>
public enum LineType
{
    Continuous,
    Discrete
};
