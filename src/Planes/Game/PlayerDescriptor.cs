/*
 * Pairs a player or bot GameObject with its PlayerData component and a bot flag; instances are
 * built only through the two static factories, which read PlayerData from the given object.
 */
using Planes.Player;
using UnityEngine;

namespace Planes.Game
{
    public class PlayerDescriptor
    {
        public GameObject gameObject;
        public PlayerData playerData;
        public bool isBot;
        
        
        /// <summary>
        /// Private so descriptors are created through GetForPlayer or GetForBot.
        /// </summary>
        private PlayerDescriptor(GameObject gameObject, PlayerData playerData,bool isBot)
        {
            this.gameObject = gameObject;
            this.playerData = playerData;
            this.isBot = isBot;
        }
        
        public static PlayerDescriptor GetForPlayer(GameObject player)
        {
            return new PlayerDescriptor(player,player.GetComponent<PlayerData>(),false);
        }
        
        public static PlayerDescriptor GetForBot(GameObject bot)
        {
            return new PlayerDescriptor(bot,bot.GetComponent<PlayerData>(),true);
        }
        
        public override string ToString()
        {
            // Identified by the GameObject's instance ID, the same value GetPlayerWithID matches
            // on.
            return "PlayerDescriptor(" + gameObject.GetInstanceID() + ")";
        }
    }
}
