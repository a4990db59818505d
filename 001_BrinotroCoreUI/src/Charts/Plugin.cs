/*
 * Plugin options for a ChartConfig; its one member holds Tooltip settings.
 */
namespace Brinotro.Core.UI.Charts;

public class Plugin
{
	public Tooltip? Tooltip { get; set; } = null!;
}
