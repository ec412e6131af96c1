/*
 * Runs the boot loading screen. MusicDatabase loads additively, then MainScene loads in Single
 * mode with activation held back, while a row of diamonds lights one by one as loading advances.
 * Update steps through an initial pause, a Loading phase gated by progress and timers, and a
 * black-overlay fade, after which MainScene may activate. diamondsStarted counts diamonds whose
 * colour change has begun, which is also the index of the one emitting.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;
namespace Tallowmere2
{
	public class LoadingScene : MonoBehaviour
	{
		private enum Phase : byte { InitialPause, Loading, RevealingBigBlackOverlay }
		private AsyncOperation loadingOperation;
		[SerializeField] private byte diamondsStarted;
		private SceneData[] sceneDatas;
		private int currentSceneDataIndex;
		private Phase phase;
		private const float DiamondDelay = 2f;
		private const float InitialPauseDuration = 1.5f;
		private Timer bigTimer = new Timer();
		private void Awake()
		{
			Application.runInBackground = true;
			bool isedi = false;
			App.SetTargetFrameRate(60, isedi);
			Cursor.visible = false;
			bigBlackImageColorLerper.SetInactiveIfNeeded();
			currentSceneDataIndex = 0;

			// MusicDatabase activates as soon as it loads so its operation can finish; MainScene
			// waits for the final reveal.
			sceneDatas = new[]
			{
				new SceneData("MusicDatabase", LoadSceneMode.Additive, true),
				new SceneData("MainScene", LoadSceneMode.Single, false),
			};

			diagLines_mobile.SetInactiveIfNeeded();
			diagLines_desktop_console.SetInactiveIfNeeded();
			foreach (var diamond in diamonds)
				diamond.Reset();
		}
		private void Start()
		{
			BeginLoadingSceneDatas();
		}
		private void BeginLoadingSceneDatas()
		{
			LoadNextSceneData();
			timer.SetNewDuration(InitialPauseDuration);
			diamonds[0].BeginEmittingParticles();
		}
		private void LoadNextSceneData()
		{
			var sd = sceneDatas[currentSceneDataIndex];
			loadingOperation = SceneManager.LoadSceneAsync(sd.sceneName, sd.loadMode);
			loadingOperation.allowSceneActivation = sd.activateWhenDone;
		}
		private void Update()
		{
			switch (phase)
			{
				case Phase.InitialPause:
					if (timer.IsDone)
					{
						var diamond_a = diamonds[0];
						diamond_a.colorLerper.BeginLerping();
						diamond_a.StopEmittingParticles();

						var diamond_b = diamonds[1];
						diamond_b.BeginEmittingParticles();
						diamondsStarted++;

						phase = Phase.Loading;
						timer.SetNewDuration(DiamondDelay);
					}
					break;

				case Phase.Loading:
					// With activation held back, Unity reports progress only up to 0.9 until
					// activation is allowed, hence the 0.9 check below.
					float p = loadingOperation.progress;
					if (diamondsStarted == 1)
					{
						// The second diamond waits for some load progress, the first diamond's
						// finished colour change and the delay; this also starts the four-second
						// bigTimer.
						if (p > 0 && diamonds[0].colorLerper.timer.IsDone && timer.IsDone)
						{
							var diamond_a = diamonds[1];
							diamond_a.colorLerper.BeginLerping();
							diamond_a.StopEmittingParticles();

							var diamond_b = diamonds[2];
							diamond_b.BeginEmittingParticles();
							diamondsStarted++;

							timer.SetNewDuration(DiamondDelay);
							bigTimer.useUnscaledTime = true;
							bigTimer.SetNewDuration(4f);
						}
					}
					else
					{
						int c = diamonds.Count;
						if (diamondsStarted < c)
						{
							if (timer.IsDone)
							{
								// With more than three diamonds, the third lights on bigTimer
								// alone, without waiting on load progress.
								if (c > 3 && diamondsStarted == 2 && bigTimer.IsDone)
								{
									var nextD = diamonds[diamondsStarted];
									nextD.colorLerper.BeginLerping();
									nextD.StopEmittingParticles();
									diamondsStarted++;

									var diamond = diamonds[diamondsStarted];
									diamond.BeginEmittingParticles();
									timer.SetNewDuration(1.35f);
								}
								else if (p >= 0.9f && diamonds[diamondsStarted - 1].colorLerper.timer.IsDone)
								{
									// The next scene starts only once the current load is fully
									// done, so MusicDatabase finishes before MainScene begins.
									if (loadingOperation.isDone && currentSceneDataIndex < sceneDatas.Length - 1)
									{
										currentSceneDataIndex++;
										LoadNextSceneData();
									}
									else if (currentSceneDataIndex == sceneDatas.Length - 1)
									{
										// Later diamonds light only while MainScene is the current
										// load, 1.35 seconds apart; the last one keeps emitting.
										var diamond_a = diamonds[diamondsStarted];
										diamond_a.colorLerper.BeginLerping();
										if (diamondsStarted < c - 1)
											diamond_a.StopEmittingParticles();
										diamondsStarted++;
										if (diamondsStarted < c)
										{
											var diamond_b = diamonds[diamondsStarted];
											diamond_b.BeginEmittingParticles();
										}
										timer.SetNewDuration(1.35f);
									}
								}
							}
						}
						else
						{
							if (timer.IsDone && diamondsStarted == c)
							{
								phase = Phase.RevealingBigBlackOverlay;
								bigBlackImageColorLerper.BeginLerping();
							}
						}
					}
					break;

				case Phase.RevealingBigBlackOverlay:
					if (bigBlackImageColorLerper.timer.IsDone)
					{
						// MainScene was loaded in Single mode, so activating it unloads this
						// scene; disabling stops further checks.
						loadingOperation.allowSceneActivation = true;
						enabled = false;
					}
					break;
			}
		}

		[Header("Loading Scene")]
		public CanvasScaler canvasScaler_front;
		/// <summary>
		/// Must hold at least three diamonds, since indices 0 to 2 are read directly.
		/// </summary>
		public List<LoadingScreenDiamond> diamonds = new List<LoadingScreenDiamond>();
		public ColorLerper bigBlackImageColorLerper;
		public Timer timer = new Timer();
		[Header("Diag Lines")]
		public Image diagLines_mobile;
		public Image diagLines_desktop_console;
	}
}
