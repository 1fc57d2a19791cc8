/*
 * Holds a radius, a number and two selection markers, good and bad, and hides both markers when it
 * starts.
 */
using UnityEngine;

[System.Serializable]
public class mapElement : MonoBehaviour 
{

	public float myRadius = 1.5f;

	public int myNum = -1;
	
	public Transform mySelectionGood;
	public Transform mySelectionBad;
	
	private Vector3 myScreenPos;
	
	// Use this for initialization
	public void Start () 
	{
		mySelectionGood.gameObject.active = false;
		mySelectionBad.gameObject.active = false;
	}
	
	public void Main () {
		
	}
}
