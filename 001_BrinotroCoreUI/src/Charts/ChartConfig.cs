/*
 * Top-level chart settings sent to JavaScript; Type is virtual so subclasses can fix the chart
 * kind.
 */
namespace Brinotro.Core.UI.Charts;

public class ChartConfig<T>
{
	public virtual string Type { get; set; } = null!;
	public ChartOption? Options { get; set; }
	public ChartData<T>? Data { get; set; }
	public Plugin? Plugins { get; set; }
}
