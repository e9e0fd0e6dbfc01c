/*
 * One second after start, clears isKinematic on the attached Rigidbody, if there is one, so
 * physics starts moving it.
 */
using UnityEngine;

public class ChangePhysics : MonoBehaviour
{
    void Start()
    {
        Invoke("Kinematic", 1.00f);
    }

    private void Kinematic()
    {
		if (GetComponent<Rigidbody>() != null)
		{
            GetComponent<Rigidbody>().isKinematic = false;
        }
    }

    void Update()
    {
        
    }
}
