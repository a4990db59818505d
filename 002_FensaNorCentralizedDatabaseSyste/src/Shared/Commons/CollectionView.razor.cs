/*
 * Renders each item of Items through the ChildContent template, or an Empty placeholder when Items
 * is null or has no elements and ShowEmpty is true.
 */
using AntDesign;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Commons;

public class CollectionView<TItem> : ComponentBase where TItem : class
{
    [Parameter] public RenderFragment<TItem>? ChildContent { get; set; }
    [Parameter] public bool ShowEmpty { get; set; } = true;
    [Parameter] public ICollection<TItem>? Items { get; set; }

    /// <summary>
    /// Only requests a re-render and returns an already completed task, so awaiting it does not
    /// wait for the render to finish.
    /// </summary>
    public Task ReloadAsync()
    {
        StateHasChanged();
        return Task.CompletedTask;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (Items == null || Items.Count == 0)
        {
            if (ShowEmpty)
            {
                builder.OpenComponent<Empty>(0);
                builder.CloseComponent();
            }
            return;
        }

        foreach (var item in Items)
        {
            // A non-empty Items needs ChildContent to be set; every item reuses sequence number 1.
            builder.AddContent(1, ChildContent!(item));
        }
    }
}
