/*
 * Stores one integer field, myWPnum, which defaults to -1.
 */
using UnityEngine;

[System.Serializable]
public class myMapPosition : MonoBehaviour 
{
	
	public int myWPnum = -1;
	
	public void Main () 
	{
		
	}
}
