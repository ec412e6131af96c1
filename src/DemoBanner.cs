/*
 * Sets the banner text to six spaces followed by the localised "Version_Demo" string in upper
 * case.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
    public class DemoBanner : TallowBehaviour
    {
        [Header("Demo Banner")]
        public Text textComponent;

        public void UpdateDemoText()
        {
            textComponent.text = New.StringBuilder("      ").Add(GetString("Version_Demo").ToUpper()).ToString();
        }
    }
}
