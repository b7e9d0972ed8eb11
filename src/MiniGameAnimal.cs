/// <summary>
/// The eight mini-game animals; each enum name also forms a recovered-animation resource path.
/// </summary>
public enum MiniGameAnimal
{
    Bear,
    Cat,
    Cow,
    Dog,
    Elephant,
    Monkey,
    Pig,
    Sheep
}
