using System;
using UnityEngine;

/// <summary>
/// Delegate used by ISpriteAggregator's - Get's called once
/// the system is ready to retrieve the relative path for the
/// given asset.
/// </summary>
public delegate string GetAssetPathDelegate( UnityEngine.Object asset );
