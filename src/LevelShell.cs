using UnityEngine;

[System.Serializable]
public class LevelShell : MonoBehaviour 
{
	// this is a placeholder class for the NEW toplevel object 
	// which holds all the other bits of level data
	
	public string lVersion;
	public string lOwner;
	public string lID;
	public string lName;
	public bool lUploaded;
	public float lZoom;
	/// <summary>
	/// Index into the board colour switch; 0 is blue, 1 red, 2 green, anything else falls back to
	/// blue.
	/// </summary>
	public int lColor = 0;
	
	public string lWP;
	public string lMAP;
	
	public void Main () {
	
	}
}
