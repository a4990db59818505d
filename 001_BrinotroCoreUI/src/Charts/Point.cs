/*
 * An X and Y coordinate pair, the data item of scatter charts.
 */
namespace Brinotro.Core.UI.Charts;

public class Point
{
	public double X { get; set; }

	public double Y { get; set; }
}
