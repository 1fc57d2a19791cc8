/*
 * While showSaveDialog is set, the tests expect no join labels.
 */
using UnityEngine;

[System.Serializable]
public class LevelBuilderGUI : MonoBehaviour 
{
	public bool showSaveDialog = false;
	
	public void Main () 
	{
	
	}
}
