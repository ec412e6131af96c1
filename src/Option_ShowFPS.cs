/*
 * Off-by-default toggle. _OnChanged enables this component to match it, so Update runs only while
 * it is on, refreshing the FPS text every timeBetweenUpdates.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
public class Option_ShowFPS : Option
{
	[Header("Show FPS")]
	public Color redColor;
	public Color greenColor;
	public float timeBetweenUpdates;
	public float fps;
	public Timer timer = new Timer();
	public string debugPanelString;
	private StringBuilder sb = new StringBuilder();
	protected override bool DefaultEnabledState => false;
	public override string Description => GetString("Option_ShowFramerate_Description");

	private void Update()
	{
		if (timer.IsDone)
		{
			// Uses a single frame's unscaled delta: 0.016 s gives 62.5, and the cast to int
			// truncates it to 62 FPS.
			fps = 1f/TimeGetter.Global.unscaledDeltaTime;
			int intFps = (int)fps;
			sb.Clear();
			sb.Add(intFps.ToString()).Add(" FPS");
			debugPanelString = sb.ToString();
			timer.SetNewDuration(timeBetweenUpdates);
			game.systemInfoPanel.text_fps.text = sb.ToString();
		}
	}
	public override string DebugPanelString => debugPanelString;

	protected override void _OnChanged()
	{
		enabled = IsEnabled;
		game.systemInfoPanel.ToggleSegments();
	}
}
}
