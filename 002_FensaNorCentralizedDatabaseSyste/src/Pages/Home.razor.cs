/*
 * Renders the site's landing page, open only to users meeting the Operation.Read policy, as two
 * ViewCarousel components configured with the "HomeSider" and "Home" page keys. The pair is
 * rendered twice: stacked inside a block styled to show only below the md breakpoint, and side by
 * side in a RadzenSplitter styled to show from md up. Each copy hands its instance to the same two
 * fields through reference capture. Hover-revealed prev, play/pause and next buttons act on
 * whichever instances those fields hold, and Dispose releases them.
 */
using FensaNor.CentralizedDatabaseSystem.Shared.Views;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Pages;

[Authorize(Policy = "Operation.Read")]
[Route("/")]
public class Home : ComponentBase, IDisposable
{
    /// <summary>
    /// Shared by all three control buttons so they scale and fade identically on hover and press.
    /// </summary>
    private const string ButtonClass = "hover:bg-opacity-80 transform rounded-full bg-gray-200/40 p-3 text-base-content transition-all hover:scale-105 active:scale-95";
    /// <summary>
    /// Each pane is sized to the viewport minus 5rem and scrolls on its own rather than scrolling
    /// the page.
    /// </summary>
    private const string PaneStyle = "height: calc(100vh - 5rem); overflow-y: auto;";

    /// <summary>
    /// Both layout copies assign into this field and the next, so each holds one captured instance
    /// at a time.
    /// </summary>
    private ViewCarousel? viewCarouselSider;
    private ViewCarousel? viewCarouselMain;

    /// <summary>
    /// Starts false, so the pause icon is the one shown on first render.
    /// </summary>
    private bool isPaused = false;

    /// <summary>
    /// Guards Dispose so repeated calls do not dispose the carousels twice.
    /// </summary>
    private bool isDisposed = false;

    /// <summary>
    /// Sequence numbers are fixed per source position so the renderer can diff successive renders;
    /// gaps leave room for the four numbers each AddViewCarousel call consumes.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Home")));
        builder.CloseComponent();
        builder.AddMarkupContent(3, "\n\n");

        // Views
        builder.OpenElement(4, "div");
        // This block shows only below the md breakpoint; the splitter block further down shows
        // only at md and above.
        builder.AddAttribute(5, "class", "block md:hidden");
        // Uses sequences 6 to 9, which is why the next literal is 10.
        AddViewCarousel(builder, 6, "HomeSider", carousel => viewCarouselSider = carousel);
        builder.AddMarkupContent(10, "\n    ");
        AddViewCarousel(builder, 11, "Home", carousel => viewCarouselMain = carousel);
        builder.CloseElement();
        builder.AddMarkupContent(15, "\n\n");

        // Content
        builder.OpenElement(16, "div");
        // Wide-screen layout: the same two carousels sit side by side in resizable panes.
        builder.AddAttribute(17, "class", "hidden md:block");
        builder.OpenComponent<RadzenSplitter>(18);
        builder.AddAttribute(19, "ChildContent", (RenderFragment)(splitter =>
        {
            splitter.OpenComponent<RadzenSplitterPane>(20);
            // The 20% and 80% sizes together fill the full splitter width.
            splitter.AddComponentParameter(21, "Size", "20%");
            splitter.AddComponentParameter(22, "Style", PaneStyle);
            splitter.AddComponentParameter(23, "class", "hidden md:block");
            splitter.AddAttribute(24, "ChildContent", (RenderFragment)(pane =>
                AddViewCarousel(pane, 25, "HomeSider", carousel => viewCarouselSider = carousel)));
            splitter.CloseComponent();
            splitter.AddMarkupContent(29, "\n        ");
            splitter.OpenComponent<RadzenSplitterPane>(30);
            splitter.AddComponentParameter(31, "Size", "80%");
            splitter.AddComponentParameter(32, "Style", PaneStyle);
            splitter.AddAttribute(33, "ChildContent", (RenderFragment)(pane =>
                AddViewCarousel(pane, 34, "Home", carousel => viewCarouselMain = carousel)));
            splitter.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(38, "\n\n");

        // View Controls
        builder.OpenElement(39, "div");
        // Pinned to the bottom-right corner above page content, and shown only at md and above,
        // matching the splitter layout.
        builder.AddAttribute(40, "class", "fixed right-8 bottom-[102px] z-[999] md:flex flex-col cursor-pointer hidden");
        builder.OpenElement(41, "div");
        builder.AddAttribute(42, "class", "group w-64 h-32");
        builder.OpenElement(43, "div");
        // The buttons stay hidden until the pointer enters the w-64 h-32 group box around them.
        builder.AddAttribute(44, "class", "hidden group-hover:block");
        builder.OpenElement(45, "div");
        builder.AddAttribute(46, "class", "bg-opacity-10 w-full max-w-sm rounded-3xl bg-gradient-to-br from-gray-200 to-gray-400 p-3 shadow-2xl");
        builder.OpenElement(47, "div");
        builder.AddAttribute(48, "class", "flex items-center justify-center space-x-10 gap-x-2");

        builder.OpenElement(49, "button");
        builder.AddAttribute(50, "class", ButtonClass);
        // Steps both carousels back one view.
        builder.AddAttribute(51, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => UpdateViewAsync(-1)));
        builder.AddMarkupContent(52, "<svg xmlns=\"http://www.w3.org/2000/svg\" class=\"h-8 w-8\" fill=\"none\" viewBox=\"0 0 24 24\" stroke=\"currentColor\"><path stroke-linecap=\"round\" stroke-linejoin=\"round\" stroke-width=\"2\" d=\"M12.066 11.2a1 1 0 000 1.6l5.334 4A1 1 0 0019 16V8a1 1 0 00-1.6-.8l-5.333 4zM4.066 11.2a1 1 0 000 1.6l5.334 4A1 1 0 0011 16V8a1 1 0 00-1.6-.8l-5.334 4z\"></path></svg>");
        builder.CloseElement();
        builder.AddMarkupContent(53, "\n\n                    \n                    ");

        builder.OpenElement(54, "button");
        builder.AddAttribute(55, "class", ButtonClass);
        // With this as the receiver, Home re-renders after the toggle, which swaps the visible
        // icon.
        builder.AddAttribute(56, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SwitchPlayPause));
        builder.OpenElement(57, "svg");
        builder.AddAttribute(58, "xmlns", "http://www.w3.org/2000/svg");
        builder.AddAttribute(59, "class", "h-8 w-8");
        builder.AddAttribute(60, "fill", "none");
        builder.AddAttribute(61, "viewBox", "0 0 24 24");
        builder.AddAttribute(62, "stroke", "currentColor");
        // The play icon is hidden while not paused, so it appears only when playback is paused.
        builder.AddAttribute(63, "hidden", !isPaused);
        builder.AddMarkupContent(64, "<path stroke-linecap=\"round\" stroke-linejoin=\"round\" stroke-width=\"2\" d=\"M14.752 11.168l-3.197-2.132A1 1 0 0010 9.87v4.263a1 1 0 001.555.832l3.197-2.132a1 1 0 000-1.664z\"></path>\n                            <path stroke-linecap=\"round\" stroke-linejoin=\"round\" stroke-width=\"2\" d=\"M21 12a9 9 0 11-18 0 9 9 0 0118 0z\"></path>");
        builder.CloseElement();
        builder.AddMarkupContent(65, "\n                        \n                        ");
        builder.OpenElement(66, "svg");
        builder.AddAttribute(67, "xmlns", "http://www.w3.org/2000/svg");
        builder.AddAttribute(68, "viewBox", "0 0 24 24");
        builder.AddAttribute(69, "fill", "currentColor");
        builder.AddAttribute(70, "class", "h-7 w-7");
        // The pause icon is the mirror case: visible only while playing.
        builder.AddAttribute(71, "hidden", isPaused);
        builder.AddMarkupContent(72, "<path fill-rule=\"evenodd\" d=\"M6.75 5.25a.75.75 0 0 1 .75-.75H9a.75.75 0 0 1 .75.75v13.5a.75.75 0 0 1-.75.75H7.5a.75.75 0 0 1-.75-.75V5.25Zm7.5 0A.75.75 0 0 1 15 4.5h1.5a.75.75 0 0 1 .75.75v13.5a.75.75 0 0 1-.75.75H15a.75.75 0 0 1-.75-.75V5.25Z\" clip-rule=\"evenodd\"></path>");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(73, "\n\n                    \n                    ");

        builder.OpenElement(74, "button");
        builder.AddAttribute(75, "class", ButtonClass);
        // Steps both carousels forward one view.
        builder.AddAttribute(76, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => UpdateViewAsync(1)));
        builder.AddMarkupContent(77, "<svg xmlns=\"http://www.w3.org/2000/svg\" class=\"h-8 w-8\" fill=\"none\" viewBox=\"0 0 24 24\" stroke=\"currentColor\"><path stroke-linecap=\"round\" stroke-linejoin=\"round\" stroke-width=\"2\" d=\"M11.933 12.8a1 1 0 000-1.6L6.6 7.2A1 1 0 005 8v8a1 1 0 001.6.8l5.333-4zM19.933 12.8a1 1 0 000-1.6l-5.333-4A1 1 0 0013 8v8a1 1 0 001.6.8l5.333-4z\"></path></svg>");
        builder.CloseElement();

        // Closes, in order, the button row, the gradient panel, the hover wrapper, the group box
        // and the fixed container.
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Emits one ViewCarousel with the column filter off and the given page key, using sequence
    /// through sequence+3; for example, sequence 25 uses 25 to 28. The capture callback receives
    /// the created instance.
    /// </summary>
    private static void AddViewCarousel(RenderTreeBuilder builder, int sequence, string page, Action<ViewCarousel> capture)
    {
        builder.OpenComponent<ViewCarousel>(sequence);
        builder.AddComponentParameter(sequence + 1, "ShowColumnFilter", false);
        builder.AddComponentParameter(sequence + 2, "Page", page);
        // The renderer passes the component as object, so it is cast back to ViewCarousel before
        // being stored.
        builder.AddComponentReferenceCapture(sequence + 3, component => capture((ViewCarousel)component));
        builder.CloseComponent();
    }

    /// <summary>
    /// Disposes the two captured carousels once, even if Dispose is called again.
    /// </summary>
    public void Dispose()
    {
        if (!isDisposed)
        {
            // Either field is still null if no render captured a carousel before disposal.
            viewCarouselSider?.Dispose();
            viewCarouselMain?.Dispose();
            isDisposed = true;
        }
    }

    /// <summary>
    /// Moves both carousels concurrently; the returned task completes when both finish and faults
    /// if either fails. Relies on both fields having been captured.
    /// </summary>
    private Task UpdateViewAsync(int movement) =>
        Task.WhenAll(viewCarouselSider!.UpdateViewAsync(movement), viewCarouselMain!.UpdateViewAsync(movement));

    /// <summary>
    /// Flips the shared flag first, then pushes the same value to both carousels so they stay in
    /// step with each other and with the icon.
    /// </summary>
    private void SwitchPlayPause()
    {
        isPaused = !isPaused;
        viewCarouselSider!.SwitchPlayPause(isPaused);
        viewCarouselMain!.SwitchPlayPause(isPaused);
    }
}
