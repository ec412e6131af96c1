// `String.X(...)` in files without `using System;` (ChatPanel, CustomString, Category_ScreenResolutions,
// Category_TargetFramerate) names System.String, whose static helpers are the extension block below.
global using String = global::System.String;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using LiteNetLib.Utils;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

namespace Tallowmere2
{
	/// <summary>
	/// The game's shared extension methods: rich-text and StringBuilder helpers, activation helpers
	/// for components and game objects, vector and network helpers, and the helpers of the game's
	/// own enums.
	/// </summary>
	public static class ExtensionMethods
	{
		const string ClosingColorTag = "</color>";
		const string WhiteColorTag = "<color=#ffffff>";
		const string BlueColorTag = "<color=#4db9f0>";
		const string TealDescriptionColorTag = "<color=#00ccff>";

		#region Static string helpers (String.X)

		extension(string)
		{
			/// <summary>Ordinal prefix test; false when either string is null.</summary>
			public static bool StartsWith(string theString, string prefix)
			{
				return theString != null && prefix != null && theString.StartsWith(prefix, StringComparison.Ordinal);
			}

			/// <summary>One star per character, so the length of a password shows but not its text.</summary>
			public static string GetPasswordStars(string theString)
			{
				return theString == null ? string.Empty : new string('*', theString.Length);
			}

			/// <summary>"Adjust..." as a confirm text.</summary>
			public static string AdjustWithThreeDots => Database.Global._GetString("COMMON_Adjust").AddThreeDots();

			/// <summary>"Configure..." as a confirm text.</summary>
			public static string ConfigureWithThreeDots => Database.Global._GetString("COMMON_Configure").AddThreeDots();
		}

		#endregion

		#region StringBuilder

		public static StringBuilder StringBuilder(this string theString) { return new StringBuilder(theString); }
		public static StringBuilder New(this string theString) { return new StringBuilder(theString); }

		public static StringBuilder Add(this StringBuilder sb, string value) { return sb.Append(value); }
		public static StringBuilder Add(this StringBuilder sb, object value) { return sb.Append(value); }

		/// <summary>Starts a new StringBuilder with the string, then adds the value.</summary>
		public static StringBuilder Add(this string theString, object value) { return new StringBuilder(theString).Append(value); }

		public static StringBuilder AddNewLine(this StringBuilder sb) { return sb.Append('\n'); }
		public static StringBuilder NewLine(this StringBuilder sb) { return sb.Append('\n'); }
		public static StringBuilder AddDoubleNewLine(this StringBuilder sb) { return sb.Append("\n\n"); }
		public static StringBuilder AddColon(this StringBuilder sb) { return sb.Append(':'); }
		public static StringBuilder AddColonAndSpace(this StringBuilder sb) { return sb.Append(": "); }
		public static StringBuilder AddPeriodAndSpace(this StringBuilder sb) { return sb.Append(". "); }
		public static StringBuilder AddSpace(this StringBuilder sb) { return sb.Append(' '); }
		public static StringBuilder AddThreeDots(this StringBuilder sb) { return sb.Append("..."); }
		public static StringBuilder AddClosingColorTag(this StringBuilder sb) { return sb.Append(ClosingColorTag); }

		public static string AddDoubleNewLine(this string theString) { return theString + "\n\n"; }
		public static string AddColonAndSpace(this string theString) { return theString + ": "; }
		public static string AddThreeDots(this string theString) { return theString + "..."; }

		/// <summary>Wraps the text in a size tag, e.g. "&lt;size=16&gt;text&lt;/size&gt;".</summary>
		public static StringBuilder AppendWithSize(this StringBuilder sb, string theString, int size)
		{
			return sb.Append("<size=").Append(size).Append('>').Append(theString).Append("</size>");
		}

		/// <summary>Replaces every occurrence of a tag such as "[x]" with the text of a value (a number, a StringBuilder...).</summary>
		public static StringBuilder Replace(this StringBuilder sb, string tag, object value)
		{
			return sb.Replace(tag, value == null ? string.Empty : value.ToString());
		}

		#endregion

		#region Colour tags

		/// <summary>"&lt;color=#RRGGBBAA&gt;" for the colour.</summary>
		public static string ToColorTag(this Color color)
		{
			return "<color=#" + ToHexByte(color.r) + ToHexByte(color.g) + ToHexByte(color.b) + ToHexByte(color.a) + ">";
		}

		static string ToHexByte(float channel)
		{
			return Mathf.RoundToInt(Mathf.Clamp01(channel) * 255f).ToString("X2");
		}

		public static string WrapWithColor(this string theString, Color color) { return Wrap(theString, color.ToColorTag()); }

		public static string WrapAsGreen(this string theString) { return CanvasMenu.WrapStringAsGreen(theString); }
		public static string WrapAsRed(this string theString) { return CanvasMenu.WrapStringAsRed(theString); }
		public static string WrapAsGrey(this string theString) { return CanvasMenu.WrapStringAsGrey(theString); }
		public static string WrapAsYellow(this string theString) { return CanvasMenu.WrapStringAsYellow(theString); }
		public static string WrapAsOrangeWarning(this string theString) { return Wrap(theString, CanvasMenu.OrangeColorTag); }
		public static string WrapAsWhite(this string theString) { return Wrap(theString, WhiteColorTag); }
		public static string WrapAsBlue(this string theString) { return Wrap(theString, BlueColorTag); }
		public static string WrapAsTealDescription(this string theString) { return Wrap(theString, TealDescriptionColorTag); }
		/// <summary>Values inside core attribute names.</summary>
		public static string WrapAsLightBlueForCoreAttribute(this string theString) { return Wrap(theString, CanvasMenu.LightBlueColorTagForTimeDuration); }
		/// <summary>Core attribute values that come from gold-coloured sources.</summary>
		public static string WrapAsFakeGoldColorForCoreAttribute(this string theString) { return Wrap(theString, CanvasMenu.ColorTag_Gold); }

		/// <summary>Wraps the builder's whole text in place and returns the builder.</summary>
		public static StringBuilder WrapAsBlue(this StringBuilder sb) { return Wrap(sb, BlueColorTag); }
		public static StringBuilder WrapAsGrey(this StringBuilder sb) { return Wrap(sb, CanvasMenu.GreyColorTag); }

		static string Wrap(string theString, string colorTag)
		{
			return new StringBuilder(colorTag).Append(theString).Append(ClosingColorTag).ToString();
		}

		static StringBuilder Wrap(StringBuilder sb, string colorTag)
		{
			return sb.Insert(0, colorTag).Append(ClosingColorTag);
		}

		#endregion

		#region Strings

		public static bool HasLength(this string theString) { return !string.IsNullOrEmpty(theString); }
		public static bool Has(this string theString) { return !string.IsNullOrEmpty(theString); }
		/// <summary>True for an array with at least one element.</summary>
		public static bool Has(this object[] array) { return array != null && array.Length > 0; }

		public static bool FirstLetterIsUppercase(this string theString)
		{
			return !string.IsNullOrEmpty(theString) && char.IsUpper(theString[0]);
		}

		public static string UppercaseFirstLetter(this string theString)
		{
			if (string.IsNullOrEmpty(theString)) return theString;
			return char.ToUpper(theString[0]) + theString.Substring(1);
		}

		/// <summary>Each word starts with a capital; words already in capitals stay so.</summary>
		public static string ToTitleCase(this string theString)
		{
			if (string.IsNullOrEmpty(theString)) return theString;
			return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(theString);
		}

		/// <summary>The lines of the text, for "\n" and "\r\n" line ends.</summary>
		public static string[] ToLines(this string theString)
		{
			return theString.Replace("\r\n", "\n").Split('\n');
		}

		/// <summary>The words of the text, split on white space.</summary>
		public static string[] Words(this string theString)
		{
			return theString.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		}

		/// <summary>The parts of the text between the separators, empty parts included.</summary>
		public static string[] Explode(this string theString, string separator)
		{
			return theString.Split(new[] { separator }, StringSplitOptions.None);
		}

		/// <summary>
		/// A header in capitals whose first letters are at the given size and the other letters
		/// smaller, e.g. "&lt;size=18&gt;C&lt;/size&gt;&lt;size=14&gt;ORE&lt;/size&gt;".
		/// </summary>
		public static string WithFancyHeaderSizes(this string theString, int size)
		{
			if (string.IsNullOrEmpty(theString)) return theString;
			int smallSize = Mathf.RoundToInt(size * 0.78f);
			StringBuilder sb = new StringBuilder();
			string[] words = theString.ToUpper().Split(' ');
			for (int i = 0; i < words.Length; i++)
			{
				if (i > 0) sb.Append(' ');
				string word = words[i];
				if (word.Length == 0) continue;
				sb.AppendWithSize(word.Substring(0, 1), size);
				if (word.Length > 1) sb.AppendWithSize(word.Substring(1), smallSize);
			}
			return sb.ToString();
		}

		/// <summary>Drops the blank lines of a stack trace and indents the others.</summary>
		public static string ToPrettyStackTrace(this string stackTrace)
		{
			if (string.IsNullOrEmpty(stackTrace)) return stackTrace;
			StringBuilder sb = new StringBuilder();
			foreach (string line in stackTrace.ToLines())
			{
				string trimmed = line.Trim();
				if (trimmed.Length == 0) continue;
				if (sb.Length > 0) sb.Append('\n');
				sb.Append("    ").Append(trimmed);
			}
			return sb.ToString();
		}

		public static string[] ToLocalisedStringArray(this LanguageString[] languageStrings)
		{
			string[] strings = new string[languageStrings.Length];
			for (int i = 0; i < languageStrings.Length; i++)
			{
				strings[i] = languageStrings[i].LocalisedString;
			}
			return strings;
		}

		#endregion

		#region Numbers

		public static bool IsEven(this int number) { return number % 2 == 0; }

		/// <summary>0.75 gives "75%".</summary>
		public static string ToPercentageString(this float fraction)
		{
			return Mathf.RoundToInt(fraction * 100f).ToString() + "%";
		}

		/// <summary>A 0 to 1 amount as a percentage of a hundred: 0.75 gives "75%".</summary>
		public static string ToHundredPercentString(this double fraction)
		{
			return ((int)System.Math.Round(fraction * 100.0, MidpointRounding.AwayFromZero)).ToString() + "%";
		}

		/// <summary>"1:02:03" from one hour and more, "2:03" below.</summary>
		public static string ToHoursMinutesSeconds(this TimeSpan timeSpan)
		{
			int totalSeconds = (int)timeSpan.TotalSeconds;
			int hours = totalSeconds / 3600;
			int minutes = totalSeconds / 60 % 60;
			int seconds = totalSeconds % 60;
			if (hours > 0)
			{
				return hours + ":" + minutes.ToString("00") + ":" + seconds.ToString("00");
			}
			return minutes + ":" + seconds.ToString("00");
		}
		public static string ToHoursMinutesSeconds(this int totalSeconds) { return TimeSpan.FromSeconds(totalSeconds).ToHoursMinutesSeconds(); }
		public static string ToHoursMinutesSeconds(this float totalSeconds) { return TimeSpan.FromSeconds(totalSeconds).ToHoursMinutesSeconds(); }

		/// <summary>"31ms"; with colorCode, green below 100 ms, yellow below 200 ms and red above.</summary>
		public static string ToString_XMilliseconds(this int milliseconds, bool colorCode)
		{
			string text = milliseconds.ToString() + "ms";
			if (!colorCode) return text;
			if (milliseconds < 100) return text.WrapAsGreen();
			if (milliseconds < 200) return text.WrapAsYellow();
			return text.WrapAsRed();
		}

		/// <summary>"60 FPS"; zero or less means no cap.</summary>
		public static string ToTargetFrameRateAmountString(this int targetFramerate)
		{
			if (targetFramerate <= 0) return "Unlimited";
			return targetFramerate.ToString() + " FPS";
		}

		/// <summary>At or below half health is Low, at or below a quarter Critical.</summary>
		public static HealthSeverity GetHealthSeverity(this float healthPercentage)
		{
			if (healthPercentage <= 0.25f) return HealthSeverity.Critical;
			if (healthPercentage <= 0.5f) return HealthSeverity.Low;
			return HealthSeverity.NotSevere;
		}

		#endregion

		#region Vectors and bounds

		public static Vector2 Plus(this Vector2 vector, float x, float y) { return new Vector2(vector.x + x, vector.y + y); }
		/// <summary>An offset along x only.</summary>
		public static Vector2 Plus(this Vector2 vector, float x) { return new Vector2(vector.x + x, vector.y); }
		public static Vector3 Plus(this Vector3 vector, Vector2 other) { return new Vector3(vector.x + other.x, vector.y + other.y, vector.z); }
		public static Vector3 Plus(this Vector3 vector, float x, float y) { return new Vector3(vector.x + x, vector.y + y, vector.z); }
		public static Vector2 PlusX(this Vector2 vector, float x) { return new Vector2(vector.x + x, vector.y); }
		public static Vector2 PlusY(this Vector2 vector, float y) { return new Vector2(vector.x, vector.y + y); }

		/// <summary>The length of a velocity.</summary>
		public static float Speed(this Vector2 velocity) { return velocity.magnitude; }

		/// <summary>True when the point lies in the rectangle spanned by the two corners (edges included).</summary>
		public static bool IsInsideVectors(this Vector2 point, Vector2 cornerA, Vector2 cornerB)
		{
			return point.x >= Mathf.Min(cornerA.x, cornerB.x) && point.x <= Mathf.Max(cornerA.x, cornerB.x)
				&& point.y >= Mathf.Min(cornerA.y, cornerB.y) && point.y <= Mathf.Max(cornerA.y, cornerB.y);
		}
		public static bool IsInsideVectors(this Vector3 point, Vector2 cornerA, Vector2 cornerB) { return ((Vector2)point).IsInsideVectors(cornerA, cornerB); }

		public static Vector2 BottomLeftPoint(this Bounds bounds) { return bounds.min; }
		public static Vector2 TopRightPoint(this Bounds bounds) { return bounds.max; }

		/// <summary>True when the world point shows on the main camera's screen.</summary>
		public static bool WorldPointIsWithinScreenDimensions(this Vector2 worldPoint)
		{
			Vector3 screenPoint = Game.Global.MainUnityCamera.WorldToScreenPoint(worldPoint);
			return screenPoint.x >= 0f && screenPoint.x <= Screen.width && screenPoint.y >= 0f && screenPoint.y <= Screen.height;
		}

		#endregion

		#region Cameras and transforms

		/// <summary>Width and height of the world area an orthographic camera shows.</summary>
		public static Vector2 GetVisibleWorldSize(this Camera camera)
		{
			float height = camera.orthographicSize * 2f;
			return new Vector2(height * camera.aspect, height);
		}

		/// <summary>The transform's world position in screen pixels on the main camera.</summary>
		public static Vector2 GetScreenPixelPosition(this Transform transform)
		{
			return Game.Global.MainUnityCamera.WorldToScreenPoint(transform.position);
		}

		/// <summary>How far the point lies from the transform along x, in world units.</summary>
		public static float GetOffsetX(this Transform transform, Transform point) { return point.position.x - transform.position.x; }
		/// <summary>How far the point lies from the transform along y, in world units.</summary>
		public static float GetOffsetY(this Transform transform, Transform point) { return point.position.y - transform.position.y; }

		/// <summary>
		/// Scales the panel so that the span from its top point to its bottom point fits the screen
		/// height, less a margin at the bottom (a larger one with showExtraDownMargin). A panel that
		/// already fits is shown at full size.
		/// </summary>
		public static void EnsurePanelIsVisible(this Transform panel, Transform uiScalePoint_top, Transform uiScalePoint_bottom, bool showExtraDownMargin)
		{
			float currentScale = panel.localScale.y;
			if (currentScale <= 0f) currentScale = 1f;

			float fullSizeHeight = Mathf.Abs(uiScalePoint_top.position.y - uiScalePoint_bottom.position.y) / currentScale;
			float availableHeight = Screen.height * (showExtraDownMargin ? 0.9f : 0.95f);

			float scale = (fullSizeHeight > availableHeight && fullSizeHeight > 0f) ? availableHeight / fullSizeHeight : 1f;
			panel.localScale = new Vector3(scale, scale, 1f);
		}

		#endregion

		#region Game objects and components

		public static void SetActiveIfNeeded(this GameObject gameObject) { if (!gameObject.activeSelf) gameObject.SetActive(true); }
		public static void SetInactiveIfNeeded(this GameObject gameObject) { if (gameObject.activeSelf) gameObject.SetActive(false); }
		public static void SetActiveAsNeeded(this GameObject gameObject, bool active) { if (gameObject.activeSelf != active) gameObject.SetActive(active); }
		/// <summary>Turns the object off and on again, which restarts what it runs on enable.</summary>
		public static void SetActiveFalseThenTrue(this GameObject gameObject) { gameObject.SetActive(false); gameObject.SetActive(true); }

		public static void SetActiveIfNeeded(this Component component) { component.gameObject.SetActiveIfNeeded(); }
		public static void SetInactiveIfNeeded(this Component component) { component.gameObject.SetInactiveIfNeeded(); }
		public static void SetActiveAsNeeded(this Component component, bool active) { component.gameObject.SetActiveAsNeeded(active); }

		public static void EnableBehaviourIfNeeded(this Behaviour behaviour) { if (!behaviour.enabled) behaviour.enabled = true; }
		public static void DisableBehaviourIfNeeded(this Behaviour behaviour) { if (behaviour.enabled) behaviour.enabled = false; }
		public static void EnableBehaviourAsNeeded(this Behaviour behaviour, bool enable) { if (behaviour.enabled != enable) behaviour.enabled = enable; }

		public static void SetLayerForGameObjectAndChildrenRecursively(this GameObject gameObject, int layer)
		{
			gameObject.layer = layer;
			foreach (Transform child in gameObject.transform)
			{
				child.gameObject.SetLayerForGameObjectAndChildrenRecursively(layer);
			}
		}

		#endregion

		#region Particles

		/// <summary>Emits the particles at a world position, spread by the system's shape.</summary>
		public static void EmitAtPosition(this ParticleSystem particleSystem, int count, Vector2 position)
		{
			ParticleSystem.EmitParams emitParams = new ParticleSystem.EmitParams();
			emitParams.position = position;
			emitParams.applyShapeToPosition = true;
			particleSystem.Emit(emitParams, count);
		}

		public static void EnableEmission(this ParticleSystem particleSystem, bool enable)
		{
			ParticleSystem.EmissionModule emission = particleSystem.emission;
			emission.enabled = enable;
		}

		public static void EnableEmissions(this ParticleSystem[] particleSystems, bool enable)
		{
			foreach (ParticleSystem particleSystem in particleSystems)
			{
				particleSystem.EnableEmission(enable);
			}
		}

		/// <summary>Particles per second.</summary>
		public static void SetEmissionRate(this ParticleSystem particleSystem, float rate)
		{
			ParticleSystem.EmissionModule emission = particleSystem.emission;
			emission.rateOverTime = rate;
		}

		public static void SetNoiseX(this ParticleSystem particleSystem, float strength)
		{
			ParticleSystem.NoiseModule noise = particleSystem.noise;
			noise.separateAxes = true;
			noise.strengthX = strength;
		}

		public static void SetNoiseY(this ParticleSystem particleSystem, float strength)
		{
			ParticleSystem.NoiseModule noise = particleSystem.noise;
			noise.separateAxes = true;
			noise.strengthY = strength;
		}

		public static void SetShapeScale(this ParticleSystem particleSystem, float x, float y, float z)
		{
			ParticleSystem.ShapeModule shape = particleSystem.shape;
			shape.scale = new Vector3(x, y, z);
		}

		public static void SetStartColor(this ParticleSystem particleSystem, Color color)
		{
			ParticleSystem.MainModule main = particleSystem.main;
			main.startColor = new ParticleSystem.MinMaxGradient(color);
		}

		/// <summary>Each particle starts with a random colour between the two.</summary>
		public static void SetStartColor(this ParticleSystem particleSystem, Color min, Color max)
		{
			ParticleSystem.MainModule main = particleSystem.main;
			main.startColor = new ParticleSystem.MinMaxGradient(min, max);
		}

		/// <summary>Vertical velocity over lifetime, a random value between the two.</summary>
		public static void SetVelocityOverLifetime_Y(this ParticleSystem particleSystem, float min, float max)
		{
			ParticleSystem.VelocityOverLifetimeModule velocityOverLifetime = particleSystem.velocityOverLifetime;
			velocityOverLifetime.y = new ParticleSystem.MinMaxCurve(min, max);
		}

		#endregion

		#region Audio

		/// <summary>
		/// Loads the profile's clip, volume and mixer into the source. The pitch is pitch_forceValue
		/// when pitch_override is set, else the profile's own pitch (1 without one).
		/// </summary>
		public static void ImportSoundEffectProfile(this AudioSource audioSource, SoundEffectProfile profile, bool pitch_override, float pitch_forceValue)
		{
			audioSource.clip = profile.clip;
			audioSource.volume = profile.volume;
			audioSource.outputAudioMixerGroup = profile.mixer;
			audioSource.pitch = pitch_override ? pitch_forceValue : (profile.audioPitch ? profile.audioPitch.Pitch : 1f);
		}

		/// <summary>Plays one of the profiles, picked at random; null when there are none.</summary>
		public static SoundEffectInstance PlayRandomSoundEffect(this SoundEffectProfile[] profiles)
		{
			if (profiles == null || profiles.Length == 0) return null;
			return profiles[UnityEngine.Random.Range(0, profiles.Length)].PlaySoundEffect();
		}

		#endregion

		#region Physics

		/// <summary>Sends the body away from the attacker's x: knockback.x sideways, knockback.y upwards.</summary>
		public static void Knockback(this Rigidbody2D rigidbody, float fromPositionX, Vector2 knockback)
		{
			float direction = rigidbody.position.x >= fromPositionX ? 1f : -1f;
			rigidbody.velocity = new Vector2(knockback.x * direction, knockback.y);
		}

		public static void SetPositionAndVelocity(this Rigidbody2D rigidbody, Vector2 position, Vector2 velocity)
		{
			rigidbody.position = position;
			rigidbody.velocity = velocity;
		}

		#endregion

		#region Screen resolutions

		/// <summary>The reduced width:height ratio, e.g. "16:9" for 1920 x 1080.</summary>
		public static string AspectRatio(this Resolution resolution)
		{
			int a = resolution.width;
			int b = resolution.height;
			while (b != 0)
			{
				int remainder = a % b;
				a = b;
				b = remainder;
			}
			if (a == 0) return resolution.width + ":" + resolution.height;
			return (resolution.width / a) + ":" + (resolution.height / a);
		}

		public static bool EqualsResolution(this Resolution resolution, Resolution other)
		{
			return resolution.width == other.width && resolution.height == other.height && resolution.refreshRate == other.refreshRate;
		}

		#endregion

		#region Post-processing

		public static void SetChromaticAberrationEnabled(this PostProcessProfile profile, bool enabled)
		{
			ChromaticAberration setting;
			if (profile.TryGetSettings(out setting)) setting.enabled.value = enabled;
		}

		public static void SetChromaticIntensity(this PostProcessProfile profile, float intensity)
		{
			ChromaticAberration setting;
			if (profile.TryGetSettings(out setting)) setting.intensity.value = intensity;
		}

		public static void SetDepthOfFieldEnabled(this PostProcessProfile profile, bool enabled)
		{
			DepthOfField setting;
			if (profile.TryGetSettings(out setting)) setting.enabled.value = enabled;
		}

		/// <summary>
		/// Depth-of-field blur strength: 0 is sharp, 2 the strongest the menus use. It sets the focal
		/// length (up to 300 mm at 2); the effect itself is switched with SetDepthOfFieldEnabled.
		/// </summary>
		public static void SetBlur(this PostProcessProfile profile, float blur)
		{
			DepthOfField setting;
			if (profile.TryGetSettings(out setting)) setting.focalLength.value = Mathf.Clamp(blur, 0f, 2f) * 150f;
		}

		public static void SetGrainEnabled(this PostProcessProfile profile, bool enabled)
		{
			Grain setting;
			if (profile.TryGetSettings(out setting)) setting.enabled.value = enabled;
		}

		#endregion

		#region Input and logging

		public static bool IsDown(this KeyCode keyCode) { return Input.GetKeyDown(keyCode); }
		public static bool IsHeld(this KeyCode keyCode) { return Input.GetKey(keyCode); }

		/// <summary>The key's localised name where the database has one, else its Unity name; doWrapping adds keyboard brackets.</summary>
		public static string GetLocalisedName(this KeyCode keyCode, bool doWrapping)
		{
			CustomKeyCode customKeyCode = Database.Global.GetCustomKeyCode(keyCode);
			string name = customKeyCode != null ? customKeyCode.LocalisedName : keyCode.ToString();
			return doWrapping ? CanvasMenu.WrapStringWithKeyboardBrackets(name) : name;
		}

		public static bool Contains(this InputActionID[] inputActionIDs, InputActionID inputActionID)
		{
			return Array.IndexOf(inputActionIDs, inputActionID) >= 0;
		}

		/// <summary>Errors, failed assertions and exceptions.</summary>
		public static bool IsBad(this LogType logType)
		{
			return logType == LogType.Error || logType == LogType.Assert || logType == LogType.Exception;
		}

		#endregion

		#region Network reading and writing

		/// <summary>x then y.</summary>
		public static void Put(this NetDataWriter writer, Vector2 vector)
		{
			writer.Put(vector.x);
			writer.Put(vector.y);
		}

		public static Vector2 GetVector2(this NetDataReader reader)
		{
			float x = reader.GetFloat();
			float y = reader.GetFloat();
			return new Vector2(x, y);
		}

		/// <summary>Duration then percentage done.</summary>
		public static void Put(this NetDataWriter writer, TimerData timerData)
		{
			writer.Put(timerData.duration);
			writer.Put(timerData.percentageDone);
		}

		public static TimerData GetTimerData(this NetDataReader reader)
		{
			float duration = reader.GetFloat();
			float percentageDone = reader.GetFloat();
			return new TimerData(duration, percentageDone);
		}

		/// <summary>The seed factory as its JSON text, so its random state carries over.</summary>
		public static void Put(this NetDataWriter writer, SeedFactory seedFactory)
		{
			writer.Put(JsonUtility.ToJson(seedFactory));
		}

		public static SeedFactory GetSeedFactory(this NetDataReader reader)
		{
			return SeedFactory.CreateSeedFactoryFromJsonString(reader.GetString());
		}

		/// <summary>r, g, b, a: the order ColorHelper.NewColorFromReader reads.</summary>
		public static void AddBytesToWriter(this Color color, NetDataWriter writer)
		{
			writer.Put(color.r);
			writer.Put(color.g);
			writer.Put(color.b);
			writer.Put(color.a);
		}

		#endregion

		#region Collections

		/// <summary>Adds a wall vector as its own key and value; a vector already there is kept.</summary>
		public static void Add(this Dictionary<Vector2, Vector2> vectors, Vector2 vector)
		{
			if (!vectors.ContainsKey(vector)) vectors.Add(vector, vector);
		}

		#endregion

		#region The game's enums

		public static string LocalisedString(this GameSetupMode gameSetupMode)
		{
			Database db = Database.Global;
			switch (gameSetupMode)
			{
				case GameSetupMode.Singleplayer: return db._GetString("Play_Singleplayer");
				case GameSetupMode.CouchCoop: return db._GetString("Play_CouchCoop");
				case GameSetupMode.NetworkCoop: return db._GetString("Play_OnlineCoop");
			}
			return string.Empty;
		}

		/// <summary>The "#" token that names the mode in the Steam rich presence strings.</summary>
		public static string SteamToken(this GameSetupMode gameSetupMode)
		{
			return "#" + gameSetupMode.ToString();
		}

		/// <summary>Multiplier on a projectile's velocity: Fast 1.5, Slow 1/1.5 (slow flights take 1.5 times as long).</summary>
		public static float SpeedMultiplier(this ProjectileSpeed projectileSpeed)
		{
			switch (projectileSpeed)
			{
				case ProjectileSpeed.Slow: return 1f / 1.5f;
				case ProjectileSpeed.Fast: return 1.5f;
			}
			return 1f;
		}

		public static VesselIntensityProfile Profile(this VesselIntensity intensity)
		{
			return Database.Global.dict_vesselIntensityProfiles[intensity];
		}

		/// <summary>The strength's name inside texts such as the core attribute's "[x]".</summary>
		public static string MagnetismName(this MagnetismStrength strength)
		{
			Database db = Database.Global;
			switch (strength)
			{
				case MagnetismStrength.Minor: return db._GetString("Magnetism_Minor");
				case MagnetismStrength.Strong: return db._GetString("Magnetism_Strong");
				case MagnetismStrength.Super: return db._GetString("Magnetism_Super");
			}
			return "<MagnetismName>";
		}

		/// <summary>The item modifier's name for the strength, as KnockbackProfile.NameForItemModifier does for knockback.</summary>
		public static string MagnetismNameForItemModifier(this MagnetismStrength strength)
		{
			Database db = Database.Global;
			switch (strength)
			{
				case MagnetismStrength.Minor: return db._GetString("Modifier_Magnetism_Minor");
				case MagnetismStrength.Strong: return db._GetString("Modifier_Magnetism_Strong");
				case MagnetismStrength.Super: return db._GetString("Modifier_Magnetism_Mega");
			}
			return "<MagnetismNameForItemModifier>";
		}

		/// <summary>The player's level-up attack power steps: ALittle, Average, ALot.</summary>
		public static uint AsAttackPowerIncreaseAmountForPlayer(this StatIncreaseAmount amount)
		{
			switch (amount)
			{
				case StatIncreaseAmount.ALittle: return Spreadsheet.Player_LevelUp_AttackPower_Min;
				case StatIncreaseAmount.Average: return Spreadsheet.Player_LevelUp_AttackPower_Average;
				case StatIncreaseAmount.ALot: return Spreadsheet.Player_LevelUp_AttackPower_Max;
			}
			return 0;
		}

		/// <summary>The player's level-up health steps: ALittle, Average, ALot.</summary>
		public static uint AsHealthIncreaseAmountForPlayer(this StatIncreaseAmount amount)
		{
			switch (amount)
			{
				case StatIncreaseAmount.ALittle: return Spreadsheet.Player_LevelUp_HealthIncrease_Min;
				case StatIncreaseAmount.Average: return Spreadsheet.Player_LevelUp_HealthIncrease_Average;
				case StatIncreaseAmount.ALot: return Spreadsheet.Player_LevelUp_HealthIncrease_Max;
			}
			return 0;
		}

		/// <summary>Feedback the player wrote in the feedback window, as opposed to automatic bug reports.</summary>
		public static bool IsManual(this GameClientFeedbackType feedbackType)
		{
			return feedbackType == GameClientFeedbackType.Manual_GeneralFeedback
				|| feedbackType == GameClientFeedbackType.Manual_IdeaOrSuggestion
				|| feedbackType == GameClientFeedbackType.Manual_BugReport;
		}

		/// <summary>
		/// The game has one sent-successfully string, used for every type, as the submitter's own
		/// progress string does.
		/// </summary>
		public static string SuccessString(this GameClientFeedbackType feedbackType)
		{
			return Database.Global._GetString("Feedback_BugReportSentSuccessfully");
		}

		public static Curse CursePrefab(this CurseID curseID) { return Database.Global.GetCurse(curseID); }

		public static DungeonRoomSegment DungeonRoomSegment(this DungeonRoomSegmentID segmentID) { return Database.Global.database2.GetDungeonRoomSegment(segmentID); }

		public static OfferingEffect OfferingEffect(this OfferingID offeringID) { return Database.Global.GetOfferingEffect(offeringID); }

		public static OfferingProfile OfferingProfile(this OfferingID offeringID) { return Database.Global.GetOfferingProfile(offeringID); }

		#endregion
	}
}
