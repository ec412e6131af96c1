/*
 * A TouchArea with an added repeat timer.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class TouchArea_OptionNavigator : TouchArea
    {
        [Header("TouchArea - Configurator Option Navigator")]
        public Timer repeatTimer = new Timer();
    }
}
