/*
 * Chart-wide options holding axis scales, with MaintainAspectRatio false unless set.
 */
using System.Text.Json.Serialization;

namespace Brinotro.Core.UI.Charts;

public class ChartOption
{
	public bool MaintainAspectRatio { get; set; } = false;

	public Scale? Scales { get; set; } = null;
}
