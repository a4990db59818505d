/*
 * Font settings for a Title; every member is nullable so each can stay unset.
 */
using System.Text.Json.Serialization;

namespace Brinotro.Core.UI.Charts;

public class Font
{
	public string? Family { get; set; }

	public string? Style { get; set; }

	public int? Size { get; set; }

	public double? LineHeight { get; set; }
}
