/*
 * Shared builder state: help and save flags, the held item, and the current help text.
 */
using UnityEngine;

[System.Serializable]
public class LevelBuilderLogic : MonoBehaviour 
{
	public bool help = false;
	
	public int numSaveStatus = 0;
	
	public Transform myNewItem;
	
	public string helpTextMessage = "";
	
	public void Main () 
	{
	
	}
}
