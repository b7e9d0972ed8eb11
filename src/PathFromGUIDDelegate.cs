using System;
using UnityEngine;

/// <summary>
/// Delegate used by ISpriteAggregator's - Get's called once
/// the system is ready to retrieve path for a given GUID
/// (if in the editor)
/// </summary>
public delegate string PathFromGUIDDelegate( string guid );
