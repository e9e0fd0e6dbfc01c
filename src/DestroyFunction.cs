using UnityEngine;

public class DestroyFunction : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	/// <summary>
	/// Public so it can be called from outside. It destroys this whole object.
	/// </summary>
	public void _Destroy()
    {
        Destroy(gameObject);
    }
}
