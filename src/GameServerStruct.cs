/*
 * Describes one game server by name, address and port, together with a ping value for display, and
 * renders that information as localised side-panel text. A struct made through the constructor is
 * always marked as set. CreateCopy builds a new struct from the same endpoint and display ping.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
    [System.Serializable]
    public class GameServerStruct : TallowClass
    {
        /// <summary>
        /// Any negative ping is treated as unknown and shown as two dashes.
        /// </summary>
        public const int InvalidPingToDisplay = -1;

        public bool hasBeenSet;
        
        public string name;
        public string address;
        public int port;

        public Ping ping;
        /// <summary>
        /// Milliseconds shown in the panel. It stays at InvalidPingToDisplay until something else
        /// assigns a measured value.
        /// </summary>
        public int pingToDisplay = InvalidPingToDisplay;

        public GameServerStruct(string newName, string newAddress, int newPort)
        {
            Debug.Log("Creating new GameServerStruct!");

            // required first
            this.hasBeenSet = true;

            // setting stuff
            this.name = newName;
            this.address = newAddress;
            this.port = newPort;

            this.ping = null;
            this.pingToDisplay = InvalidPingToDisplay;
        }

        public GameServerStruct CreateCopy()
        {
            // The copy gets a null ping object; only the endpoint and the displayed ping value
            // carry over.
            var toReturn = new GameServerStruct(name, address, port);
            toReturn.pingToDisplay = this.pingToDisplay;

            return toReturn;
        }

        public string RightPanelDescription
        {
            get
            {
                var toReturn = new StringBuilder();

                if (hasBeenSet)
                {
                    toReturn.Add(GetString("Multiplayer_GameServer") + ":\n\n");
                    
                    toReturn.Add(CanvasMenu.WrapStringAsLargeAndYellow(name));
                    toReturn.AddDoubleNewLine();
                    
                    toReturn.Add(GetString("Multiplayer_Address") + ": " + address + "\n");
                    toReturn.Add(GetString("Multiplayer_Port") + ": " + port + "\n");

                    toReturn.Add(GetString("Multiplayer_Ping") + ": ");

                    // Zero counts as a valid ping, so 0 ms is shown; only negative values fall
                    // through to the dashes.
                    if (pingToDisplay >= 0)
                    {
                        toReturn.Add(
                            Game.WrapStringWithPingColor(
                                pingToDisplay + " ms",
                                pingToDisplay
                            )
                        );
                    }
                    else
                    {
                        toReturn.Add("--");
                    }
                }
                else
                {
                    // A struct with hasBeenSet false shows only the server label and a grey none
                    // marker, with no address, port or ping.
                    toReturn.Add(GetString("Multiplayer_Server") + ":\n\n");
                    toReturn.Add(CanvasMenu.WrapStringAsLargeAndGrey(Game.GreyNoneString));
                }
                
                return toReturn.ToString();
            }
        }
    }
}
