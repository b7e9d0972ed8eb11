public enum Visibility
{
    Dynamic,
    Static,
    Always,
    None
};
