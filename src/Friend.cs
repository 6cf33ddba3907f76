using UnityEngine;

/// <summary>
/// A Facebook friend: id, name and profile picture (set once downloaded).
/// </summary>
public class Friend
{
	public long Id;
	public string Name;
	public Sprite profilePic;
}
