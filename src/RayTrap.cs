using UnityEngine;

/// <summary>
/// Laser beam drawn from the trap along its facing; anything it hits receives a DeathFromRay event.
/// </summary>
[System.Serializable]
public class RayTrap : MonoBehaviour
{
	public LineRenderer		line		= null;
	public bool				isLeftRotation	= true;
	public bool				canRotate		= true;
	
	private RaycastUtil		mRaycast	= null;
	private Vector3			mPosition;
	/// <summary>
	/// Far end of the beam when nothing is hit.
	/// </summary>
	private float			mRayDistance= 100.0f;
	
	public void Start()
	{
		mRaycast	= new RaycastUtil();
		mPosition	= new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, mRayDistance);
		line.SetPosition(0, new Vector3(gameObject.transform.position.x, 1.1f, gameObject.transform.position.z));			//1.1f - height of ray
		line.SetPosition(1, new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, mRayDistance));
	}
	public void Update()
	{
		line.SetPosition(0, new Vector3(gameObject.transform.position.x, 1.1f, gameObject.transform.position.z));			//1.1f - height of ray
		
		Vector3 newPosition 	= mPosition;
		Vector3 rayDirection 	= new Vector3(0, 0, 0);
		
		// Only right angles, to the nearest degree, are handled; any other yaw keeps the previous
		// end point and a zero direction.
		int angle = Mathf.RoundToInt(gameObject.transform.rotation.eulerAngles.y) % 360; 
		switch (angle) 
		{
			case 0:
				newPosition = new Vector3(gameObject.transform.position.x, 1.1f, mRayDistance);
				rayDirection = new Vector3(0.0f, 0.0f, 1.0f);
				break;
			case 90:
				newPosition = new Vector3(mRayDistance, 1.1f, gameObject.transform.position.z);
				rayDirection = new Vector3(1.0f, 0.0f, 0.0f);
				break;
			case 180:
				newPosition = new Vector3(gameObject.transform.position.x, 1.1f, -mRayDistance);
				rayDirection = new Vector3(0.0f, 0.0f, -1.0f);
				break;
			case 270:
				newPosition = new Vector3(-mRayDistance, 1.1f, gameObject.transform.position.z);
				rayDirection = new Vector3(-1.0f, 0.0f, 0.0f);
				break;
				
			default:
				break;
		}

		line.SetPosition(1, newPosition);
		
		mPosition = newPosition;
		// On a hit the beam is shortened to the hit object's coordinate on the travel axis, used
		// as the end point next frame (negated when facing 180 or 270, as the end point negates
		// it back). A hidden beam hits nothing.
		if(line.gameObject.activeInHierarchy && mRaycast.raycastFromObject(gameObject, rayDirection))
		{
			switch (angle) 
			{
				case 0:
					mRayDistance = mRaycast.hit.collider.gameObject.transform.position.z;
					break;
				case 90:
					mRayDistance = mRaycast.hit.collider.gameObject.transform.position.x;
					break;
				case 180:
					mRayDistance = -mRaycast.hit.collider.gameObject.transform.position.z;
					break;
				case 270:
					mRayDistance = -mRaycast.hit.collider.gameObject.transform.position.x;
					break;
				default:
					break;	
			}
			FSMUtil.fireEvent(mRaycast.hit.collider.gameObject, "DeathFromRay");
		}
		else
		{
			// No hit resets the beam to full length for the next frame.
			mRayDistance = 100.0f;
		}
	}
	
	public virtual void rotateTrap()
	{
		// Each trigger turns the trap by 90 degrees; the exit call undoes it, so enter and exit
		// must stay paired.
		gameObject.transform.Rotate(new Vector3(0, (isLeftRotation == false) ? -90.0f : 90.0f, 0));
	}
	
	public virtual void rotateBackTrap()
	{
		gameObject.transform.Rotate(new Vector3(0, (isLeftRotation == false) ? 90.0f : -90.0f, 0));
	}
	
	public virtual void DoorTriggerEnter()
	{
		if (canRotate)
		rotateTrap();
		else
		line.gameObject.SetActive(false);
	}
	
	public virtual void DoorTriggerExit()
	{
		if (canRotate)
		rotateBackTrap();
		else
		line.gameObject.SetActive(true);
	}
	
	public virtual void DoorTriggerMagic()
	{
		line.gameObject.SetActive(false);
	}
	
	public virtual void fireEvent(string eventName)
	{
		gameObject.BroadcastMessage(eventName, SendMessageOptions.DontRequireReceiver);
	}
}
