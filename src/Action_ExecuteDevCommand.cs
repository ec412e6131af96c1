/*
 * Menu entry for one developer command; its checkbox, description and confirm label mirror the
 * command's state. A command that cannot be enabled gets no checkbox and no status line.
 * Confirming runs the command's own ExecuteCommand.
 */
using System;
using System.Text;

namespace Tallowmere2
{
    [Serializable]
    public class Action_ExecuteDevCommand : Action
    {
        public DevCommand devCommand;

        public Action_ExecuteDevCommand(DevCommand newDevCommand)
        {
            devCommand = newDevCommand;
        }

        /// <summary>
        /// Only toggleable commands get a checkbox, and IsChecked then reports isEnabled.
        /// </summary>
        public override bool ShowCheckbox
        {
            get
            {
                return devCommand.canBeEnabled;
            }
        }
        public override bool IsChecked
        {
            get
            {
                return devCommand.isEnabled;
            }
        }
        public override string Title
        {
            get
            {
                return devCommand.Name;
            }
        }
        public override string Description
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                builder.Add("<size=20>");
                builder.Add(CanvasMenu.WrapStringAsYellow(Title));
                builder.Add("</size>");
                builder.AddDoubleNewLine();
                // For a toggleable command the text is: the title, two double newlines, then a
                // large green Enabled or a large red Disabled. A non-toggleable command's text
                // ends after the title and the first gap.
                if (devCommand.canBeEnabled)
                {
                    builder.AddDoubleNewLine();
                    if (devCommand.isEnabled)
                    {
                        builder.Add(CanvasMenu.WrapStringAsLargeAndGreen(GetString("COMMON_Enabled")));
                    }
                    else
                    {
                        builder.Add(CanvasMenu.WrapStringAsLargeAndRed(GetString("COMMON_Disabled")));
                    }
                }
                return builder.ToString();
            }
        }
        public override string ConfirmText
        {
            get
            {
                // Decided by isEnabled alone, whether or not the command can be enabled. An
                // enabled command offers Disable and every other command offers Enable.
                if (devCommand.isEnabled)
                {
                    return GetString("COMMON_Disable");
                }
                else
                {
                    return GetString("COMMON_Enable");
                }
            }
        }

        public override void ExecuteAction()
        {
            devCommand.ExecuteCommand();
        }
    }
}
