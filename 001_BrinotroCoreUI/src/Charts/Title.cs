/*
 * Axis title with an optional display flag, text, color and Font, used by ScaleOption.
 */
using System.Text.Json.Serialization;

namespace Brinotro.Core.UI.Charts;

public class Title
{
	public bool? Display { get; set; }

	public string? Text { get; set; }

	public string? Color { get; set; }

	public Font? Font { get; set; }
}
