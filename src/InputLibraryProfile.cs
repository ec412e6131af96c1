using UnityEngine;

namespace Tallowmere2
{
	/// <summary>
	/// Holds the input library's manager object and the define symbols for that library.
	/// </summary>
	public class InputLibraryProfile : TallowBehaviour
	{
		[Header("Input Library Profile")]
		public Transform managerContainer;// (e.g. InControlManager)
		public string scriptingDefineSymbols;// note: do not set this in project settings, as Sony's plugin sets it there (the plugin (like the Steam plugin) cannot build without the corresponding platform's SDK being downloaded)


		public void ActivateManagerContainerIfNeeded()///Required for input to register.
		{
			if (managerContainer)
			{
				// When the container is InControl's manager, it is activated only if one of the
				// two InControl modules is selected.
				if (managerContainer.transform == game.inControlManager.transform)
				{
					//if your manager's container is InControl's manager but no InControl input module is selected
					ControllerInputModuleType cimt = game.option_controllerInputModule.ModuleType;
					if (cimt != ControllerInputModuleType.InControl_Native && cimt != ControllerInputModuleType.InControl_Legacy)
					{
						return;
					}
				}

				//Otherwise, go ahead!
				managerContainer.gameObject.SetActiveIfNeeded();
			}
		}
	}
}
