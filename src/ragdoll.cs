using UnityEngine;

public class ragdoll : MonoBehaviour
{
	public GameObject skinedMesh;
	public GameObject ragdollObj;
	
	// swaps the animated skier for its ragdoll
	public void switchX()
	{
		skinedMesh.SetActive(false);
		ragdollObj.SetActive(true);
	}
}
