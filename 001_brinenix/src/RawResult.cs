using UnityEngine;

/// <summary>
/// Holds an array of permission entries.
/// </summary>
[SerializeField]
public class RawResult {
    PermissionClass[] data;
}
