/*
 * Adds a second vertical axis, Y1, to the X and Y axes of Scale.
 */
using System.Text.Json.Serialization;

namespace Brinotro.Core.UI.Charts;

public class ScaleMultiAxis : Scale
{
	public ScaleOptionY Y1 { get; set; } = null!;
}
