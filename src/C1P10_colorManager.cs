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
	/// Shows the player's current colour on its renderer.
	/// </summary>
	public void UpdateColors()
	{
		playerRend.material = playerColor[playerScript.playerColor];
	}

}
