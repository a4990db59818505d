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

// Saves a stream from .NET as a file download (ReportTemplate and the exports).
window.downloadFileFromStream = async (fileName, streamRef) => {
    const url = URL.createObjectURL(new Blob([await streamRef.arrayBuffer()]));
    const anchor = document.createElement('a');
    anchor.href = url;
    anchor.download = fileName ?? '';
    anchor.click();
    anchor.remove();
    URL.revokeObjectURL(url);
};

// Writes the rows of the table with the given id to an Excel file (ExcelJS) and downloads it
// (the template report views and ExportToExcelService).
window.ExportToExcel = async (tableId, fileName, sheetName) => {
    const workbook = new ExcelJS.Workbook();
    const sheet = workbook.addWorksheet(sheetName);
    for (const row of document.getElementById(tableId).rows) {
        sheet.addRow(Array.from(row.cells, cell => cell.innerText));
    }
    const url = URL.createObjectURL(new Blob([await workbook.xlsx.writeBuffer()]));
    const anchor = document.createElement('a');
    anchor.href = url;
    anchor.download = fileName;
    anchor.click();
    URL.revokeObjectURL(url);
};
