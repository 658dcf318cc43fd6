using UnityEngine;
using System.Collections;

/// <summary>
/// Shows short floating messages by cycling through a fixed set of text meshes; each message fades
/// out on its own coroutine.
/// </summary>
public class BonusMessageHandler : MonoBehaviour 
{

	public static BonusMessageHandler BMH;

	private Color ColorInUse;
	public Color BasicColor;
	public Color SpecialColor;

	private float SecondsBeforeDisappear = 0.6f;

	private Vector3 TextMoveSpeed = new Vector3(0,3,0);
	private Vector3 TextScaleSpeed = new Vector3(0.3f,0.3f,0);

	public tk2dTextMesh[] BonusTextMeshes;
	private int NextTextMeshIndex = 0;

	private Vector3 OriginalScale;

	void Awake()
	{
		if (BMH != null)
		{
			// The newer copy takes over from the older one.
			Destroy(BMH);
		}
		BMH = this;

		// All text meshes start hidden, and the scale of the first one becomes the base scale for
		// every message, so the array must not be empty.
		for (int i=0; i<BonusTextMeshes.Length; i++)
		{
			BonusTextMeshes[i].gameObject.SetActive(false);
		}

		OriginalScale = BonusTextMeshes[0].transform.localScale;
		ColorInUse = BasicColor;
	}


	IEnumerator DisplayTextMesh(string msg, int thisTextMeshIndex, Vector3 position, bool UseSpecial)
	{
		float StartTime = Time.time;
		BonusTextMeshes[thisTextMeshIndex].gameObject.SetActive(true);
		BonusTextMeshes[thisTextMeshIndex].color = ColorInUse;
		// The second colour is 0.2 darker per channel with alpha unchanged; for example, a colour
		// of (1, 0.8, 0.5) gives (0.8, 0.6, 0.3).
		BonusTextMeshes[thisTextMeshIndex].color2 = ColorInUse - new Color(0.2f,0.2f,0.2f,0f);

		BonusTextMeshes[thisTextMeshIndex].transform.localScale = OriginalScale;
		if (UseSpecial)
			BonusTextMeshes[thisTextMeshIndex].transform.localScale *= 1.5f;
		
		// Set rotation and position of textmesh. Needs to be done each time, as
		// textmesh can be shifted by the cam shake if that effect is currently active
		BonusTextMeshes[thisTextMeshIndex].transform.rotation = Quaternion.identity;
		BonusTextMeshes[thisTextMeshIndex].transform.position = position;
		
		// Set the text of the textmesh
		BonusTextMeshes[thisTextMeshIndex].text = msg;
		
		// Let it disappear
		float timeToWait = StartTime + SecondsBeforeDisappear;
		// Special messages are drawn 1.5 times larger and last twice as long, 1.2 seconds instead
		// of 0.6.
		if (UseSpecial)
			timeToWait += SecondsBeforeDisappear;


		while (Time.time < timeToWait)
		{
			// Moves up 3 units per second, so a basic message rises about 1.8 units before it
			// hides.
			BonusTextMeshes[thisTextMeshIndex].transform.position += TextMoveSpeed * Time.deltaTime;

			yield return null;
		}
		BonusTextMeshes[thisTextMeshIndex].gameObject.SetActive(false);

	}


	public void PlaceNewMessage(string msg, Vector3 position, bool UseSpecialColor = false)
	{
		if (UseSpecialColor)
		{
			ColorInUse = SpecialColor;
			StartCoroutine( DisplayTextMesh( msg, NextTextMeshIndex, position, true ));
		}
		else
		{
			ColorInUse = BasicColor;
			StartCoroutine( DisplayTextMesh( msg, NextTextMeshIndex, position, false ));
		}

		// The index advances once per message, so the meshes take turns.
		SetNextTextMeshIndex();
	}

	private void SetNextTextMeshIndex()
	{
		if (NextTextMeshIndex >= BonusTextMeshes.Length - 1)
		{
			NextTextMeshIndex = 0;
		}
		else
		{
			NextTextMeshIndex += 1;
		}
	}
}
