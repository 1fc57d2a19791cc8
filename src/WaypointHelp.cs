/*
 * Sets help text while the mouse is over this object, depending on whether a new item is being
 * placed.
 */
using UnityEngine;

[System.Serializable]
public class WaypointHelp : MonoBehaviour 
{
	public LevelBuilderLogic GameLogic;
	
	// Use this for initialization
	public void Start () 
	{
		// Start must run before OnMouseOver, which reads GameLogic.
		this.GameLogic = (LevelBuilderLogic)GameObject.Find("_LevelBuilderLogic").GetComponent( "LevelBuilderLogic" );
		
	}
	
	public void OnMouseOver()
	{
		if( GameLogic.myNewItem == null )
		{
			GameLogic.helpTextMessage = "CLICK to move this circuit join";
		}
		else
		{
			GameLogic.helpTextMessage = "You can't place this component here";
		}
	}
		
	public void Main () 
	{
	
	}
}
