/*
 * Moves the camera behind a followed object on each physics step, easing the zoom in as the object
 * pulls ahead and back out as it slows. It also keeps the camera from moving left and holds it
 * between two limit objects vertically. StartEndOfLevelZoom switches it to a given character and a
 * 1.5 zoom, and StartColorShift starts a sprite tint fade that Update advances with the camera's x
 * travel rather than with time. Tr is cached in Start, so FixedUpdate and StartColorShift rely on
 * Start having run first.
 */
using UnityEngine;

public class CameraController : MonoBehaviour 
{

	public GameObject ObjectToFollow;

	public tk2dSprite ColorShiftSprite;

	private bool ColorBeingShifted;
	private float CamPosXOnColorShiftStart;
	private float ColorShiftDistance;
	private Color ColorShiftTargetColor;
	private Color ColorShiftPreviousColor;
	private float ColorChangePercentage = 0f;

	public tk2dCamera CamScript;

	public GameObject CameraLimitUpRight;
	public GameObject CameraLimitDownLeft;

	public float dampTime;
	private Vector3 velocity = Vector3.zero;
	private Vector3 CamFollowOffset = new Vector3(8,0.3f,0);
	
	private bool LevelEndingZoomActivated = false;
	private GameObject LevelEndZoomTarget;
	
	public Camera Cam;
	private Transform Tr;
	private Transform LeftWallTransform;
	public Transform LeftWall;

	// Zooming vars
	private float MinZoomFactor = 0.7f;
	private float MaxZoomFactor = 1f;
	private float ZoomDampTime = 0.5f;
	private float ZoomVelocity = 0.1f;
	private float ZoomFactorOnLevelStart = 0.85f;
	private float LevelEndTargetZoomFactor = 1.5f;

	void Start()
	{
		SetStartVars();
		ColorShiftSprite.gameObject.SetActive(true);
		ColorShiftPreviousColor = ColorShiftSprite.color;
	}

	void FixedUpdate() 
	{


		FollowMovement();

		// ScreenToWorldPoint of the screen origin gives the world point at the bottom-left corner
		// of the view, so LeftWall follows the left screen edge.
		Vector3 WorldPointOrigin = Cam.ScreenToWorldPoint( new Vector3(0,0,0) );
		LeftWall.position = WorldPointOrigin;
	}




	void Update()
	{
		if (ColorBeingShifted == true)
		{
			// The full fade takes 63.5 units of camera travel, so after 31.75 units the sprite is
			// half-way between the two colours.
			float distanceTravelled = ( transform.position.x - CamPosXOnColorShiftStart );
			float Percentage = distanceTravelled / 63.5f;
			// Only the largest value is kept, so moving back left never reverses the fade.
			if (Percentage > ColorChangePercentage)
			{
				ColorChangePercentage = Percentage;
			}

			if ( ColorChangePercentage > 0f && ColorChangePercentage <= 1f) 
			{
				ColorShiftSprite.color = Color.Lerp(ColorShiftPreviousColor, ColorShiftTargetColor, ColorChangePercentage);
			}
			else if ( ColorChangePercentage > 1f ) 
			{
				ColorBeingShifted = false;
				ColorChangePercentage = 0f;
				ColorShiftPreviousColor = ColorShiftTargetColor;
			}
		}
	}


	/// <summary>
	/// Progress restarts at zero and travel is counted from the camera's x at this call.
	/// </summary>
	public void StartColorShift(Color targetColor)
	{
		ColorBeingShifted = true;
		// The fade starts from the sprite's current colour, so a shift started mid-way carries on
		// from where the last one got to.
		ColorShiftPreviousColor = ColorShiftSprite.color;
		ColorShiftTargetColor = targetColor;
		CamPosXOnColorShiftStart = Tr.position.x;
		ColorChangePercentage = 0f;
	}

	/// <summary>
	/// Only sets flags: from the next FixedUpdate the camera follows the given object without the
	/// left and vertical clamps.
	/// </summary>
	public void StartEndOfLevelZoom( GameObject characterToZoomToInTheEnd )
	{
		LevelEndingZoomActivated = true;
		LevelEndZoomTarget = characterToZoomToInTheEnd;
	}
	
	
	
	


	void FollowMovement()
	{
		// The offset keeps the hero left of the screen centre, 8 units behind the point the camera
		// centres on. The end-of-level zoom follows the character it was given.
		GameObject followed = LevelEndingZoomActivated ? LevelEndZoomTarget : ObjectToFollow;
		Vector3 viewportPoint = Cam.WorldToViewportPoint(followed.transform.position + CamFollowOffset);
		// delta is the distance from the world point at the viewport centre, at the target's
		// depth, to the offset target, so adding it to the camera position centres the target.
		Vector3 delta  = followed.transform.position + CamFollowOffset - Cam.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, viewportPoint.z));
		
		Vector3 destination = Tr.position + new Vector3(delta.x, delta.y, 0);
		
		if ( LevelEndingZoomActivated )
		{

			transform.position = Vector3.SmoothDamp( transform.position, destination, ref velocity, 0.3f );
			
			if ( CamScript.ZoomFactor != LevelEndTargetZoomFactor )
			{
				CamScript.ZoomFactor = Mathf.SmoothDamp( CamScript.ZoomFactor, LevelEndTargetZoomFactor, ref ZoomVelocity, ZoomDampTime ) ;
			}
		}
		else
		{
			
			
			// Zoom
			if ( destination.x > Tr.position.x + 0.25f ) 
			{
				// Only the first matching band applies: more than 0.25 units ahead eases toward
				// 0.75, and just over 0.1 ahead eases toward 0.9.
				CamScript.ZoomFactor = Mathf.SmoothDamp( CamScript.ZoomFactor, 0.75f, ref ZoomVelocity, ZoomDampTime ) ;
			}
			else if ( destination.x > Tr.position.x + 0.2f ) 
			{
				CamScript.ZoomFactor = Mathf.SmoothDamp( CamScript.ZoomFactor, 0.8f, ref ZoomVelocity, ZoomDampTime ) ;
			}
			else if ( destination.x > Tr.position.x + 0.15f ) 
			{
				CamScript.ZoomFactor = Mathf.SmoothDamp( CamScript.ZoomFactor, 0.85f, ref ZoomVelocity, ZoomDampTime ) ;
			}
			else if ( destination.x > Tr.position.x + 0.1f ) 
			{
				CamScript.ZoomFactor = Mathf.SmoothDamp( CamScript.ZoomFactor, 0.9f, ref ZoomVelocity, ZoomDampTime ) ;
			}
			// un-zoom, only when no zoom-in above has used the smoothing this step
			else if ( CamScript.ZoomFactor != 1f )
			{
				CamScript.ZoomFactor = Mathf.SmoothDamp( CamScript.ZoomFactor, 1f, ref ZoomVelocity, ZoomDampTime ) ;
			}
			
			
			
			// shift  
			if ( destination.x < Tr.position.x )
			{
				// A destination behind the camera is pulled up to its current x.
				destination.x = Tr.position.x ;
			}
			
			// Only the y of the two limit objects is used here.
			if ( destination.y > CameraLimitUpRight.transform.position.y ) 
			{
				destination.y = CameraLimitUpRight.transform.position.y ;
			}
			else if ( destination.y < CameraLimitDownLeft.transform.position.y ) 
			{
				destination.y = CameraLimitDownLeft.transform.position.y ;				
			}
			
			Tr.position = Vector3.SmoothDamp( Tr.position, destination, ref velocity, 0f  );
		}
	}



	/// <summary>
	/// Applies the 0.85 starting zoom and caches the transform the other methods use.
	/// </summary>
	void SetStartVars()
	{
		CamScript.forceResolutionInEditor = false;
		CamScript.ZoomFactor = ZoomFactorOnLevelStart;
		Tr = transform;
	}
}
