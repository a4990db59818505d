// Stand-in for the BlazorPro.BlazorSize package (not served here): only the members the program
// calls. The listener really listens to the browser window through wwwroot/resizeListener.js.
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;

namespace BlazorPro.BlazorSize;

public class BrowserWindowSize
{
    public int Width { get; set; }
    public int Height { get; set; }
}

public interface IResizeListener
{
    event EventHandler<BrowserWindowSize> OnResized;
}

public sealed class ResizeListener(IJSRuntime jsRuntime) : IResizeListener, IDisposable
{
    private EventHandler<BrowserWindowSize>? onResized;
    private IJSObjectReference? module;
    private DotNetObjectReference<ResizeListener>? reference;

    /// <summary>The first subscriber starts the window listener; it reports the current size at once.</summary>
    public event EventHandler<BrowserWindowSize> OnResized
    {
        add
        {
            onResized += value;
            if (reference is null)
            {
                reference = DotNetObjectReference.Create(this);
                _ = StartAsync();
            }
        }
        remove => onResized -= value;
    }

    private async Task StartAsync()
    {
        module = await jsRuntime.InvokeAsync<IJSObjectReference>("import", "./_content/BlazorPro.BlazorSize/resizeListener.js");
        await module.InvokeVoidAsync("listen", reference);
    }

    [JSInvokable]
    public void RaiseOnResized(BrowserWindowSize size) => onResized?.Invoke(this, size);

    /// <summary>Stops the window listener; the browser may already be gone, so the call is not awaited.</summary>
    public void Dispose()
    {
        _ = module?.InvokeVoidAsync("stop").AsTask();
        reference?.Dispose();
    }
}

public static class ResizeListenerServiceCollectionExtensions
{
    public static IServiceCollection AddResizeListener(this IServiceCollection services)
        => services.AddScoped<IResizeListener, ResizeListener>();
}
