/*
 * Shows every exception held in the injected global data source as a list, with a button under it
 * that empties that collection. Each exception becomes one list item whose description is its
 * message and whose title is its stack trace inside an anchor. The list reads
 * GlobalDataSource.Exceptions directly on each render, so what it shows follows that shared
 * collection.
 */
using AntDesign;
using FensaNor.CentralizedDatabaseSystem.Domain.DataSources;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Exceptions;

public class ExceptionList : ComponentBase
{
    [Inject]
    private IGlobalDataSource GlobalDataSource { get; set; }

    private void ClearExceptions()
    {
        // Clear empties the existing collection object rather than replacing it, so the list's
        // DataSource, which is that same object, has no rows on the next render.
        GlobalDataSource.Exceptions.Clear();

        StateHasChanged();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<AntList<Exception>>(0);
        // The shared collection is passed as the list's items, so its contents and their order
        // decide the rows.
        builder.AddComponentParameter(1, "DataSource", (IEnumerable<Exception>)GlobalDataSource.Exceptions);
        builder.AddComponentParameter(2, "Class", "px-3");
        // The sequence numbers are fixed literals so the renderer can match frames between
        // renders, and none repeats within this method.
        builder.AddAttribute(3, "ChildContent", (RenderFragment<Exception>)(context => item =>
        {
            item.OpenComponent<ListItem>(4);
            item.AddAttribute(5, "ChildContent", (RenderFragment)(itemContent =>
            {
                itemContent.OpenComponent<ListItemMeta>(6);
                itemContent.AddComponentParameter(7, "Description", context.Message);
                itemContent.AddAttribute(8, "TitleTemplate", (RenderFragment)(title =>
                {
                    title.OpenElement(9, "a");
                    // StackTrace is null for an exception that was never thrown, which leaves the
                    // anchor empty while the message still shows.
                    title.AddContent(10, context.StackTrace);
                    title.CloseElement();
                }));
                itemContent.CloseComponent();
            }));
            item.CloseComponent();
        }));
        // The list's LoadMore slot is used only to place the clear button below the items; nothing
        // here loads further items.
        builder.AddAttribute(11, "LoadMore", (RenderFragment)(loadMore =>
        {
            loadMore.OpenComponent<Button>(12);
            loadMore.AddComponentParameter(13, "Type", "primary");
            // The callback's receiver is this component, so clicking the button runs
            // ClearExceptions on it.
            loadMore.AddComponentParameter(14, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ClearExceptions));
            loadMore.AddAttribute(15, "ChildContent", (RenderFragment)(button =>
            {
                button.AddContent(16, "clear all");
            }));
            loadMore.CloseComponent();
        }));
        builder.CloseComponent();
    }
} 
