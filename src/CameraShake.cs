/*
 * Shakes the camera briefly after Shake or CustomShake. Each Update offsets it randomly around the
 * position saved when the shake began, tilts it slightly and lowers the intensity by the decay,
 * then restores it once the intensity runs out. Both calls also add a one-off zoom bump that this
 * class does not undo.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour 
{	

  private Vector3 originPosition;
  private Quaternion originRotation;
  private float shake_decay;
  private float shake_intensity;
  private bool shaken;
	private Vector3 originRotationVector = Vector3.zero;

	public tk2dCamera CamScript;

	private Transform T;
	private Vector3 OriginalPos;

  void Start()
  {
  	T = transform;
  	OriginalPos = T.position;
  }
  
  void Update()
  {
    if (shake_intensity > 0)
    {
      // The offset is at most the current intensity; z stays at the value read in Start.
      Vector3 randomshake = originPosition + Random.insideUnitSphere * shake_intensity ;

    	T.rotation = Quaternion.AngleAxis( 
				originRotationVector.z + Random.Range( -shake_intensity, shake_intensity ) *	0.2f, 
				Vector3.forward );

      T.position = new Vector3(randomshake.x, randomshake.y, OriginalPos.z);

      shake_intensity -= shake_decay;
      shaken = true;
    }
    else if (shaken)
    {
      // The Update after the last jittered frame stands the camera as it did when the shake began.
      shaken = false;
      T.rotation = originRotation;
      T.position = new Vector3(originPosition.x, originPosition.y, OriginalPos.z);
    }
  }
  
	public void Shake( float shakeMultiplier=1f )
	{
		originPosition = T.position;
		originRotation = Quaternion.AngleAxis( 0f, Vector3.forward );
		// Starting at 0.05 and losing 0.01 per Update, the default shake lasts about five frames.
		shake_intensity = 0.05f;
		shake_decay = 0.01f;

		CamScript.ZoomFactor += 0.035f;
	}


	public void CustomShake( float shakeIntensity, float shakeDecay, float zoomAmount )
	{
		originPosition = T.position;
		originRotation = Quaternion.AngleAxis( 0f, Vector3.forward );
		shake_intensity = shakeIntensity;
		shake_decay = shakeDecay;
		CamScript.ZoomFactor += zoomAmount;
	}
}
