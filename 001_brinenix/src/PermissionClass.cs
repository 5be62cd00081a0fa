using UnityEngine;

/// <summary>
/// One permission name with its status string.
/// </summary>
[SerializeField]
public class PermissionClass {
    string permission;
    string status;
}
