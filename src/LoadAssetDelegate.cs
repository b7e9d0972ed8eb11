using System;
using UnityEngine;

/// <summary>
/// Delegate used by ISpriteAggregator's - Get's called once
/// the system is ready to load the asset at a specified path.
/// </summary>
/// <param name='path'>
/// Path for the file - can be relative or not depending on context
/// </param>
public delegate UnityEngine.Object LoadAssetDelegate( string path, System.Type type );
