/*
 * Switches this object's renderer material to one of three assigned materials, chosen by an
 * integer index.
 */
using UnityEngine;

[System.Serializable]
public class GameBoardHelp : MonoBehaviour 
{
	public Material matBlue;
	public Material matRed;
	public Material matGreen;
	
	public void swapMaterial( int col )
	{
			// Any index other than 1 or 2, such as 5, gives matBlue.
			switch( col )
		{
			case 0: renderer.material = matBlue;
			break;
			case 1: renderer.material = matRed;
			break;
			case 2: renderer.material = matGreen;
			break;
			default: renderer.material = matBlue;
			break;
		}
	}
	
	public void Main () {
		
	}
}
