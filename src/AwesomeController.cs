/*
 * When an object tagged MainPlayer enters this trigger, plays the particle systems on the first
 * two children and destroys this object three seconds later.
 */
using UnityEngine;

public class AwesomeController : MonoBehaviour
{
    public float time;

    void Start()
    {

        
    }

    private void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.tag == "MainPlayer")
		{
            Show();
        }
	}

    private void Show()
    {
        transform.GetChild(0).GetComponent<ParticleSystem>().Play();
        transform.GetChild(1).GetComponent<ParticleSystem>().Play();

        // Invoke finds _Destroy by its name string, so renaming that method stops the destroy.
        Invoke("_Destroy", 3.00f);
    }

    private void _Destroy()
    {
        Destroy(gameObject);
    }
}
