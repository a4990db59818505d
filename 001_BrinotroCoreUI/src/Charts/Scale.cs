/*
 * Settings for the X and Y axes; Y uses ScaleOptionY, which adds stacking and axis type.
 */
using System.Text.Json.Serialization;

namespace Brinotro.Core.UI.Charts;

public class Scale
{
	public ScaleOptionY Y { get; set; } = null!;

	public ScaleOption X { get; set; } = null!;
}
