/*
 * Holds one level's data in public fields, marked Serializable so .NET serializers can store it
 * whole.
 */
using System;

/** Custom serializable level structure.
 */
[Serializable]
public class LevelDetails
{	
	public int lID;
	/// <summary>
	/// String fields have no defaults or checks, so they may stay null.
	/// </summary>
	public String lFilename;
	public String lVersion;
	public String lName;
	public String lOwner;
	public String lSerial;
	public int lUploaded;
	public bool lBan;
	public int lZoom;
	public int lFav;
	public int lColor;
	public String lWaypoints;
	public String lMapElements;
}
