using UnityEngine;

// The follow camera. In the air it tips down so that the landing stays in view.
public class cameraScript : MonoBehaviour
{
	public float airAngle = 30;
	public float groundAngle = 10;
	
	public void setX()
	{
		tipX(airAngle);
	}
	
	public void resetX()
	{
		tipX(groundAngle);
	}
	
	void tipX(float x)
	{
		Vector3 angles = transform.localEulerAngles;
		angles.x = x;
		transform.localEulerAngles = angles;
	}
}
