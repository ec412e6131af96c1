/*
 * Audio-option category for master volume under the audio options page; its Description shows the
 * current value.
 */
using System.Text;

namespace Tallowmere2
{
    public class Category_MasterVolume : Category
    {
        public override CategoryID ID => CategoryID.MasterVolume;
        public override Category ParentCategory => game.GetCategory(CategoryID.AudioOptions);
        public override string Name => GetString("Option_MasterVolume");
        public override string Description
        {
            get
            {
                // Built on each read as a size-20 line of Name, a colon and space, then the
                // MasterVolume option's double formatted by ToHundredPercentString and wrapped
                // yellow.
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder
                    .Add("<size=20>")
                    .Add(Name).AddColonAndSpace()
                    .Add(game.GetOption(OptionID.MasterVolume).GetDouble().ToHundredPercentString().WrapAsYellow())
                    .Add("</size>");

                return stringBuilder.ToString();
            }
        }
    }
}
