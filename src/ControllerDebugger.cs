/*
 * Displays a live two-column readout of connected controllers while the debugger is open.
 * OpenDebugger pushes a game state and shows the panel, and CloseDebugger pops that state and
 * hides it, so the two calls must be paired. Update rebuilds both columns every frame from the
 * input devices that have an InControl device.
 */
using System.Text;
using InControl;
using UnityEngine;
using UnityEngine.UI;
using static Tallowmere2.ExtensionMethods;

namespace Tallowmere2
{
    public class ControllerDebugger : TallowBehaviour
    {
        #region Fields

        [Header("Controller Debugger")]
        public Text text_title;
        public Text text_left;
        public Text text_right;
        [Header("Assigned @ Runtime")]
        StringBuilder sb_left = new StringBuilder();
        StringBuilder sb_right = new StringBuilder();

        #endregion
        #region Monobehaviour

        public void OnAppAwake()
        {
            this.SetInactiveIfNeeded();
        }
        void Update()
        {
            // Both builders are reused across frames, so they are cleared each time to stop the
            // text piling up.
            sb_left.Clear();
            sb_right.Clear();

            byte total = game.TotalControllersConnected;
            sb_left.Add("Controllers connected:");
            sb_right.Add(total);

            if (total > 0)
            {
                // Controllers are numbered from 1, counting only devices with an InControl device,
                // so devices without one leave no gaps in the numbering.
                byte n = 0;
                foreach (var device in game.inputDevices)
                {
                    InControl.InputDevice controllerDevice = device.inControlInputDevice;
                    if (controllerDevice != null)
                    {
                        n++;
                        // Each line in the left column has a matching line in the right, so labels
                        // and values stay aligned row by row.
                        sb_left.AddDoubleNewLine();
                        sb_right.AddDoubleNewLine();
                        sb_left.Add("CONTROLLER #").Add(n).AddNewLine();
                        sb_right.AddNewLine();

                        sb_left.Add("Name:").AddNewLine();
                        sb_right.Add(controllerDevice.Name).AddNewLine();

                        sb_left.Add("Meta:").AddNewLine();
                        sb_right.Add(controllerDevice.Meta).AddNewLine();

                        sb_left.Add("Any button is pressed:").AddNewLine();
                        sb_right.Add(controllerDevice.AnyButtonIsPressed).AddNewLine();
                    }
                }
            }

            text_left.text = sb_left.ToString();
            text_right.text = sb_right.ToString();
        }

        #endregion
        #region Public Methods

        public void OpenDebugger()
        {
            db.gameState_usingControllerDebugger.AddToStack();
            text_title.text = GetString("Controller_ControllerDebugger");
            this.SetActiveIfNeeded();
            // Called directly so the text is filled before the next frame's Update.
            Update();
        }
        public void CloseDebugger()
        {
            db.gameState_usingControllerDebugger.RemoveFromStack();
            this.SetInactiveIfNeeded();
        }

        #endregion
    }
}
