// Stand-in for the BlazorPro.BlazorSize package: reports the window size to .NET, debounced.
let handler = null;
export function listen(dotNetRef) {
    let timer = null;
    const report = () => dotNetRef.invokeMethodAsync('RaiseOnResized', { width: window.innerWidth, height: window.innerHeight });
    handler = () => { clearTimeout(timer); timer = setTimeout(report, 100); };
    window.addEventListener('resize', handler);
    report();
}
export function stop() {
    if (handler) window.removeEventListener('resize', handler);
    handler = null;
}
