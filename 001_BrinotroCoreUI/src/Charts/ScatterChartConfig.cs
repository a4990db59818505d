/*
 * Chart settings for Point data whose Type always reads scatter; assigning Type reaches only the
 * base setter and does not change what reads return.
 */
namespace Brinotro.Core.UI.Charts;

public class ScatterChartConfig : ChartConfig<Point>
{
	public override string Type => "scatter";
}
