using UnityEngine;

/// <summary>
/// Interface to TextureAnim primarily - used for getting data
/// from a sprite so that it can be packed successfully.
/// </summary>
public interface ISpritePackable
{
    GameObject gameObject { get; }

    /// <summary>
    /// Settable as well as readable, so packing code may replace the whole state array.
    /// </summary>
    TextureAnim[] States { get; set; }

    SpriteRoot.ANCHOR_METHOD Anchor { get; }

    Color Color { get; set; }

    bool SupportsArbitraryAnimations { get; }
}
