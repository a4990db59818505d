// The chart functions that Brinotro.Core.UI's Chart and the views' ChartJsComponent call through IJSRuntime,
// drawn by Chart.js (wwwroot/lib/chart.js, installed from npm at build time).

// Chart.js has no "spline" type: a spline is a line with curved segments.
const chartType = type => type === 'spline' ? 'line' : type;

const chartConfig = config => {
    const spline = dataset => dataset.type === 'spline' || (!dataset.type && config.type === 'spline');
    for (const dataset of config.data?.datasets ?? []) {
        if (spline(dataset)) dataset.tension = 0.4;
        if (dataset.type) dataset.type = chartType(dataset.type);
    }
    config.type = chartType(config.type);
    return config;
};

// Chart: sets up the chart once on the canvas with the given id.
window.setupChart = (id, config) => {
    const canvas = document.getElementById(id);
    if (!canvas) return;
    Chart.getChart(canvas)?.destroy();
    new Chart(canvas, chartConfig(config));
};

// Chart: replaces the datasets of the chart set up for the id.
window.updateChart = (id, data) => {
    const chart = Chart.getChart(id);
    if (!chart) return;
    chart.data.datasets = data.datasets ?? [];
    chart.update();
};

// ChartJsComponent: draws the chart anew on the canvas each time its data is loaded.
window.renderChart = (canvas, config) => {
    Chart.getChart(canvas)?.destroy();
    new Chart(canvas, chartConfig(config));
};
