/*
 * A dataset of Point values, adding nothing to ChartDataset.
 */
namespace Brinotro.Core.UI.Charts;

public class ScatterChartDataset : ChartDataset<Point>
{

}
