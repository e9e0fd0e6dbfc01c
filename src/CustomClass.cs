/*
 * Button handlers that show an optional object and hide this object's parent. Play first starts
 * the assigned PlayerController.
 */
using UnityEngine;

public class CustomClass : MonoBehaviour {
    public GameObject _gameObject;
    public PlayerController playerController;
    public void ActiveGameObject()
    {
        if(_gameObject != null)
        {
            _gameObject.SetActive(true);
        }
        
        // Deactivating the parent hides this object as well.
        transform.parent.gameObject.SetActive(false);
    }

    public void Play()
    {
        if(playerController!= null)
        {
            playerController.Play();
        }

        if (_gameObject != null)
        {
            _gameObject.SetActive(true);
        }
        transform.parent.gameObject.SetActive(false);
    }
}
