/*
 * Holds a SmartFox client field plus default user, password and zone settings; it defines no
 * methods.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Util;
using Sfs2X.Requests;
using Sfs2X.Entities.Data;
using Sfs2X.Exceptions;
using Sfs2X.Logging;
using Sfs2X.Entities;


public class Login : MonoBehaviour
{
    private SmartFox sfs;
    public string username = "demo_player";
    public string passwrod = "YOUR_PASSWORD";
    public string zoneName = "Login";
}
