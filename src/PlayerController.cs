/*
 * Holds a SmartFox User for this object. RemoveSelf destroys only this component, not the
 * GameObject.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Entities;

public class PlayerController : MonoBehaviour {
	public User user;

	public void SetUser(User _user){
		user = _user;
	}

	public void RemoveSelf(){
		Destroy (this);
	}
}
