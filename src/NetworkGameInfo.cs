/*
 * A Unity component holding editable text fields for a game's name, player name, server name, port
 * and password, together with a game server description.
 */
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
    public class NetworkGameInfo : MonoBehaviour
    {
        [Header("Network Game Info")]
        public CustomString customGameName;
        public CustomString customPlayerName;
        public CustomString customServerName;
        public CustomString customPort;
        public CustomString customPassword;
        public GameServerStruct gameServerStruct;
    }
}
