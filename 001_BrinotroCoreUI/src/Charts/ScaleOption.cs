/*
 * Settings for one axis: visibility, position, optional bounds and a title created by default.
 * Position is virtual so ScaleOptionY can change its bottom default.
 */
using System.Text.Json.Serialization;

namespace Brinotro.Core.UI.Charts;

public class ScaleOption
{
	public bool Display { get; set; }

	public virtual string? Position { get; set; } = "bottom";

	public double? Min { get; set; }

	public double? Max { get; set; }

	public Title? Title { get; set; } = new();
}
