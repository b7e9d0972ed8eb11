using System;
using UnityEngine;

/// <summary>
/// Delegate used by ISpriteAggregator's - Get's called once
/// the system is ready to retrieve a GUID (if in the Editor)
/// for the asset at a given relative path.
/// </summary>
public delegate string GUIDFromPathDelegate( string path );
