/*
 * UI scale option kept in local settings as a byte percentage, with a default of 100. A change
 * writes ByteAmount / 100 into each of the game's canvas scalers and then notifies the game. It
 * then passes the raw byte to the couch co-op stun and poison overlays on each human player's HUD.
 */
using UnityEngine.UI;

namespace Tallowmere2
{
	public class Option_UIScale : Option
	{
		protected override byte DefaultByteAmount => 100;
		public override string LocalSettingsKey => "UIScale";
		public override bool UsesOptionsFile => false;

		/// <summary>
		/// These derive from the byte. For 125, downscale is 0.8, upscale is 1.25 and overage is
		/// 0.25.
		/// </summary>
		public float DownscalePercentage => 100f / ByteAmount;
		public float UpscalePercentage => ByteAmount / 100f;
		/// <summary>
		/// The subtraction is done in integers before the division, so a byte of 80 gives -0.2.
		/// </summary>
		public float OveragePercentage => ( ByteAmount - 100 ) / 100f;

		protected override void _OnChanged()
		{
			foreach ( CanvasScaler canvasScaler in game.canvasScalers )
				canvasScaler.scaleFactor = ByteAmount / 100f;

			game.OnUIScaleChanged();

			UpdateCouchCoopOverlays();
		}

		public void UpdateCouchCoopOverlays()
		{
			// Overlays are touched only with more than one human player, and the HUD and each
			// overlay are null-checked on their own.
			if ( game.TotalHumanPlayers > 1 )
			{
				foreach ( Player player in game.activeHumanPlayers )
				{
					if ( player.hud )
					{
						Overlay overlay = player.hud.CouchCoopStunOverlay;

						if ( overlay )
							overlay.OnUIScaleChanged( ByteAmount );

						overlay = player.hud.CouchCoopPoisonOverlay;

						if ( overlay )
							overlay.OnUIScaleChanged( ByteAmount );
					}
				}
			}
		}
	}
}
