/*
 * Holds the scoreboard map from integer keys to player descriptors, created empty in Awake so it
 * exists before any Start runs; Update does nothing yet.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

namespace Planes.Game
{
    public class RankingController : MonoBehaviour
    {
        [SerializeField] private bool localPlayerInTop = false;


        public Dictionary<int, PlayerDescriptor> PlayersToDisplayInScoreboard { get; private set; }

        private void Awake()
        {
            PlayersToDisplayInScoreboard = new Dictionary<int, PlayerDescriptor>();
        }

        private void Update()
        {
        }
    }
}
