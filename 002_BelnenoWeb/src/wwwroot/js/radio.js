// Radio: a station's page destroys its chart before the years change, then draws it again with loadChart.
// Destroys every Chart.js chart on the page (Chart.js 2 keeps them in Chart.instances).
window.destroyCharts = () => Object.values(Chart.instances).forEach(chart => chart.destroy());
