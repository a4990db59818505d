/*
 * Chart data: a ChartData holds datasets, each with a label, colors, styling and a collection of T
 * values.
 */
using System.Text.Json.Serialization;

namespace Brinotro.Core.UI.Charts;

public class ChartData<T>
{
	public ICollection<ChartDataset<T>>? Datasets { get; set; }
}

public class ChartDataset<T>
{
	public string? Label { get; set; } = null!;

	public string? BackgroundColor { get; set; }

	public string? BorderColor { get; set; }

	public ICollection<T>? Data { get; set; }

	/// <summary>
	/// Unless set otherwise, datasets are filled and use circle points of radius 5.
	/// </summary>
	public bool? Fill { get; set; } = true;

	public string? PointStyle { get; set; } = "circle";
	
	public int? PointRadius { get; set; } = 5;
}
