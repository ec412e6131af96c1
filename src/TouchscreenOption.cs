/*
 * Base for touchscreen options. It reports itself as unavailable on the current platform and
 * exposes itself through ThisTouchscreenOption. It takes its title and description from its
 * localised language strings, falling back to fixed bracketed text when those are missing.
 */
namespace Tallowmere2
{
	public class TouchscreenOption : Option
	{
		public override bool WorksOnCurrentPlatform => false;
		/// <summary>
		/// Notch values apply only to byte-based options, and other options ignore the call. The
		/// byte is set without a forced refresh.
		/// </summary>
		public void ApplyNotchValue( UISliderNotchValue notchValue )
		{
			bool forceRefresh = false;

			if ( usesByte )
				SetByte( notchValue.byteAmount, forceRefresh );
		}

		public override TouchscreenOption ThisTouchscreenOption => this;
		public virtual bool UsesSlider => false;
		public virtual UISliderNotchValue[] NotchValues => null;
		public override string Title
		{
			get
			{
				if ( languageString_name )
					return languageString_name.LocalisedString;
				else
					return "<TouchscreenOption.Title>";
			}
		}
		public override string Description
		{
			get
			{
				if ( languageString_description )
					return languageString_description.LocalisedString;
				else
					return "<TouchscreenOption.Description>";
			}
		}
	}
}
