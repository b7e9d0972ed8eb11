using System;
using UnityEngine;

/// <summary>
/// Delegate used by ISpriteAggregator's - Get's called once
/// the system is ready to load the asset at a specified relative path.
/// </summary>
/// <param name='path'>
/// Relative path for the file relative to Application.DataPath
/// </param>
public delegate UnityEngine.Object AssetLoaderDelegate( string path, System.Type type );
