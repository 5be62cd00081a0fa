/*
 * Serializable wrapper holding an array of PermissionClass entries under data.
 */
using UnityEngine;

[System.Serializable]
public class RawResult {
    public PermissionClass[] data;
}
