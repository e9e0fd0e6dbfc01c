/*
 * Component giving a player's instance ID, world position, yaw and username, and writing the
 * username into a UI Text at Start.
 */
using Planes.Game;
using UnityEngine;
using UnityEngine.UI;

namespace Planes.Player
{
    public class PlayerData : MonoBehaviour
    {
        [SerializeField] private Text usernameText;

        private int instanceId;

        public string Username { get; set; }

        private void Awake()
        {
            // Cached once in Awake; GetID returns this GameObject's instance ID.
            instanceId = gameObject.GetInstanceID();
        }

        private void Start()
        {
            // Read only once here, so later changes to Username do not update the text.
            usernameText.text = Username;
        }

        public int GetID()
        {
            return instanceId;
        }

        public Vector3 GetPosition()
        {
            return transform.position;
        }

        public float GetRotation()
        {
            return transform.rotation.eulerAngles.y;
        }
    }
}
