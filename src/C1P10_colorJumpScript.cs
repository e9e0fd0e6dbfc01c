/*
 * Turns a pickup into a colour-changing jump pad. On enable it picks a colour that differs from
 * the player's and shows it. When the Player tag enters, the player takes that colour and gravity
 * becomes 100 down. A mirror rigidbody is then activated and kicked upward. While jumping,
 * FixedUpdate copies the mirror's local height onto the player sphere. After 0.5 s the mirror is
 * polled every 0.1 s until it is near the ground; then both reset and the pad disables itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class C1P10_colorJumpScript : MonoBehaviour
{
	private Transform _player;

	private C1P10_playerControls playerScript;

	private C1P10_colorManager colorManager;

	public MeshRenderer rend;
	
	private int jumpColor;

	private bool jumpPlayer;

	private Rigidbody rbMirror;

	private Transform _rbMirror;

	private float gravityForce = 100.0f;
	
	private float jumpForce = 28.0f;
	
	private void OnEnable()
	{
		colorManager = GameObject.FindWithTag("Color Manager").GetComponent<C1P10_colorManager>();

		_player = GameObject.Find("Player Sphere").transform;

		playerScript = _player.GetComponent<C1P10_playerControls>();

		rbMirror = colorManager.rbMirrorLink;
		_rbMirror = rbMirror.GetComponent<Transform>();

		SelectJumpColor();
	}

	private void SelectJumpColor()
	{
		// The integer Random.Range excludes its upper bound, so jumpColor is 0, 1 or 2. A match
		// with the player's colour just retries recursively.
		jumpColor = Random.Range(0,3);

		if(jumpColor == playerScript.playerColor)
		{
			SelectJumpColor();
		}
		else if(jumpColor != playerScript.playerColor)
		{
			rend.material = colorManager.playerColor[jumpColor];
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player")
		{  
			playerScript.playerColor = jumpColor;
			colorManager.UpdateColors();

			Physics.gravity = Vector3.down * gravityForce;

			rbMirror.transform.parent.gameObject.SetActive(true);
			jumpPlayer = true;

			rbMirror.AddForce(Vector3.up * jumpForce, ForceMode.Impulse);

			StartCoroutine(InitializeDeactivator());
		}
	}
	private void FixedUpdate()
	{
		if(jumpPlayer == true)
		{
			_player.localPosition = new Vector3(_player.localPosition.x, _rbMirror.localPosition.y, _player.localPosition.z);
		}
	}
	IEnumerator InitializeDeactivator()
	{
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(DeactivateRbMirror());
	}
	IEnumerator DeactivateRbMirror()
	{
		if(_rbMirror.localPosition.y < 0.01f)
		{
			_rbMirror.localPosition = Vector3.zero;
			_rbMirror.localRotation = Quaternion.identity;
			rbMirror.transform.parent.gameObject.SetActive(false);
			jumpPlayer = false;
			_player.localPosition = new Vector3(_player.localPosition.x, 0.0f , _player.localPosition.z);
			this.gameObject.SetActive(false);
		}
		else	
		{
			yield return new WaitForSeconds(0.1f);
			StartCoroutine(DeactivateRbMirror());
		}
	}
}
