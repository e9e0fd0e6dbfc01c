using UnityEngine;
using UnityEngine.UI;

public class C1P10_colorManager : MonoBehaviour
{
	public C1P10_playerControls playerScript;

	public Color[] skyColor;

	public Material[] playerColor;
	
	public Renderer playerRend;

	public Rigidbody rbMirrorLink;

	public C1P10_collisionRingFlashEffect collisionFlashLink;

	/// <summary>
	/// Empty, so colour changes made by callers have no visual effect here.
	/// </summary>
	public void UpdateColors()
	{
	}

}
