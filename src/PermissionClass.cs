/*
 * Serializable pair of a permission name and its status string.
 */
using UnityEngine;

[System.Serializable]
public class PermissionClass {
    public string permission;
    public string status;
}
