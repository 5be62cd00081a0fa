/*
 * Loads every sprite at a Resources path and looks one up by exact name. With duplicate names the
 * first one wins, and an unknown name gives index -1, which throws.
 */
using UnityEngine;
using Sfs2X.Entities.Data;
using System;

using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Entities.Variables;
using Sfs2X.Logging;
using Sfs2X.Core;
using Sfs2X.Protocol.ExtProtocol;




public class SpriteCollection
{
	private Sprite[] sprites;
	private string[] names;
	public SpriteCollection(string spritesheet)
	{
		sprites = Resources.LoadAll<Sprite>(spritesheet);
		names = new string[sprites.Length];
		for(int i = 0; i < names.Length; i++)
		{
			names[i] = sprites[i].name;
		}
	}
	public Sprite GetSprite(string name)
	{
		var index = Array.IndexOf(names, name);
		return sprites [index];
	}
}
