/*
 * Unity component with no fields and an empty Main method.
 */
using UnityEngine;

[System.Serializable]
public class ComponentHelp : MonoBehaviour 
{
	
	public void Main () {
	
	}
}
