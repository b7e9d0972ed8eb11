using UnityEngine;

/// <summary>
/// Marks the items of the suitcase game (miniGame5).
/// </summary>
public class ItemBehaviour : MonoBehaviour {
}
