using System;
using CVK.Services;
using PRIVOLIA.Kernel;
using PRIVOLIA.Kernel.Plugin;
using PRIVOLIA.StandardPlugins.SquareZoneGenerator.Properties;

namespace PRIVOLIA.StandardPlugins.SquareZoneGenerator
{
	/// <summary>
	/// Builds grids of keys on the current keyboard, as a <see cref="SquareZoneGeneratorUC"/>
	/// describes them.
	/// </summary>
	[PRIVOLIAPluginInfo("{A30FB413-F6F7-40e5-8B63-9AAC21985B70}", PublicName = "Square zone generator", Version = "1.0", Categories = new string[] { "Editor" })]
	public class SquareZoneGeneratorPlugin : CVKPluginBase, ISquareZoneGeneratorService
	{
		/// <summary>
		/// Gets a control that offers the zones of the current keyboard, the default zone under
		/// its display name.
		/// </summary>
		public ISquareZoneGeneratorUC GetSquareUserControl()
		{
			SquareZoneGeneratorUC uc = new SquareZoneGeneratorUC();
			foreach (VKeyboardZone zone in Proxy.CVKContext.CurrentKeyboard.Zones)
			{
				uc.ZoneComboBox.Items.Add(zone.IsDefault ? Resources.DefaultZoneName : zone.Name);
			}
			return uc;
		}

		/// <summary>
		/// Adds Rows x Columns keys to the zone (created when missing) of the current keyboard,
		/// row by row from the top-left location.
		/// </summary>
		public void BuildSquareZone(SquareBlocksOfKeys squareBlocksOfKeys)
		{
			VKeyboardZone zone = Proxy.CVKContext.CurrentKeyboard.FindOrCreateZone(squareBlocksOfKeys.ZoneName);
			for (int row = 0; row < squareBlocksOfKeys.Rows; row++)
			{
				for (int column = 0; column < squareBlocksOfKeys.Columns; column++)
				{
					VKey key = new VKey();
					zone.Add(key);
					key.CurrentLayout.Default.SetProperties(
						squareBlocksOfKeys.XtopLeftLocation + column * (squareBlocksOfKeys.keysWidth + squareBlocksOfKeys.HorizontalSpacing),
						squareBlocksOfKeys.YtopLeftLocation + row * (squareBlocksOfKeys.keysHeight + squareBlocksOfKeys.VerticalSpacing),
						squareBlocksOfKeys.keysWidth, squareBlocksOfKeys.keysHeight);
				}
			}
		}
	}
}
