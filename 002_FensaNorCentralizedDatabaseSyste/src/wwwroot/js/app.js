// The client's own functions that its components call through IJSRuntime.

// Tells UpdateAvailableDetector when a service worker has a newer build of the client waiting.
window.registerForUpdateAvailableNotification = (caller, methodName) => {
    if (!navigator.serviceWorker) return;
    navigator.serviceWorker.getRegistration().then(registration => {
        if (!registration) return;
        const notify = () => caller.invokeMethodAsync(methodName);
        if (registration.waiting) notify();
        registration.addEventListener('updatefound', () => {
            const worker = registration.installing;
            worker && worker.addEventListener('statechange', () => {
                if (worker.state === 'installed' && navigator.serviceWorker.controller) notify();
            });
        });
    });
};
