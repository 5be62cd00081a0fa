/*
 * MonoBehaviour whose only method, Start, has an empty body.
 */
using Facebook;
using Facebook.MiniJSON;
using UnityEngine;
using UnityEngine.UI;

public class StartFacebook : MonoBehaviour
{

    void Start ()
    {
    }
  
}
