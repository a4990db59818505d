/*
 * Tooltip options; UsePointStyle defaults to true.
 */
namespace Brinotro.Core.UI.Charts;

public class Tooltip
{
	public bool? UsePointStyle { get; set; } = true;
}
