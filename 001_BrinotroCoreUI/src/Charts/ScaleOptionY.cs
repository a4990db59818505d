/*
 * Vertical axis settings: position defaults to left instead of bottom, type to linear, stacking
 * stays unset.
 */
using System.Text.Json.Serialization;

namespace Brinotro.Core.UI.Charts;

public class ScaleOptionY : ScaleOption
{
	public bool? Stacked { get; set; } = null;
	
	public override string? Position { get; set; } = "left";
	
	public string? Type { get; set; } = "linear";
}
