/*
 * Bobs local y in a sine wave whose amplitude is half the starting world y, keeping the starting
 * local x and setting z to 0.
 */
using UnityEngine;

public class EnemyHoverer : MonoBehaviour 
{
	private float HP = 1f;
	private float Speed = 1f;
	
	private float Height;
	private Vector3 OriginalPosition;

	void Start () 
	{
		OriginalPosition = transform.localPosition;
		Height = transform.position.y;
	}
	

	void Update () 
	{
		float y = Mathf.Sin(Time.time * Speed) * Height / 2f;
		
		transform.localPosition = new Vector3(OriginalPosition.x, y, 0f);
	}
}
