/*
 * Draws a waypoint's number as a GUI label at its on-screen position unless a save dialog or help
 * is showing. Start caches references and the projected position; FixedUpdate refreshes that
 * position, which OnGUI reads.
 */
using UnityEngine;

[System.Serializable]
public class Waypoint : MonoBehaviour 
{
	public int myNum = -1;
	
	public Transform mySelection;
	
	private Vector3 myScreenPos;
	
	public object levelbuilderGUI;
	
	public LevelBuilderLogic GameLogic;
	
	
	// Use this for initialization
	public void Start () 
	{
		myScreenPos = Camera.main.WorldToScreenPoint(transform.position);
		
		mySelection.gameObject.active = false;
		
		GameObject tempobj;
		
		tempobj = GameObject.Find("_LevelBuilderGUI");

		// Either GUI component type may be present; it is stored untyped and read by reflection.
		if( tempobj.GetComponent("LevelBuilderGUI") )
			levelbuilderGUI = tempobj.GetComponent("LevelBuilderGUI");
		else
			levelbuilderGUI = tempobj.GetComponent("LevelBuilderGUIMaster");
			
		this.GameLogic = (LevelBuilderLogic)GameObject.Find("_LevelBuilderLogic").GetComponent( "LevelBuilderLogic" );
		
	}
	
	private bool IsSaveDialogShown()
	{
		object value = null;
		System.Type type = levelbuilderGUI.GetType();
		System.Reflection.FieldInfo field = type.GetField("showSaveDialog");
		if( field != null )
		{
			value = field.GetValue(levelbuilderGUI);
		}
		else
		{
			System.Reflection.PropertyInfo property = type.GetProperty("showSaveDialog");
			if( property != null )
				value = property.GetValue(levelbuilderGUI, null);
		}
		if( value is bool )
			return (bool)value;
		// A non-bool value counts as shown when non-null; a missing member counts as hidden.
		return value != null;
	}
	
	public void FixedUpdate(){
		
		if( IsSaveDialogShown() == true )
		{
			
		}
		else if( GameLogic.help == true )
		{
			
		}
		else
		{
			myScreenPos = Camera.main.WorldToScreenPoint(transform.position);
		}
			
	}
	


	public void OnGUI() 
	{
		if( IsSaveDialogShown() == true )
		{
			
		}
		else if( GameLogic.help == true )
		{
			
		}
		else if( GameLogic.numSaveStatus < 1 )
		{
			// GUI y grows downward while screen y grows upward, so the label's y is Screen.height
			// minus the projected y.
			GUI.Label( new Rect(myScreenPos.x-6, Screen.height - myScreenPos.y+8, 20, 20), myNum.ToString() );
		}
	   
	}
	
	public void Main () 
	{
	
	}
}
