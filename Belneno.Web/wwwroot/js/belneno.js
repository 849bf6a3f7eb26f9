// The page functions that the Blazor client calls through IJSRuntime.

function isMobile() {
    return window.matchMedia('(max-width: 768px)').matches;
}

// Page-visit statistics go to an analytics service that is not part of this client: the path is
// only written to the console.
function logCPath(path) {
    console.debug('visit', path);
}

// The landing page's carousel has no slides in this client; the function only has to exist.
function RenderReactCarousel() {
}

function setCookie(name, value, days, domain) {
    const expires = new Date(Date.now() + days * 864e5).toUTCString();
    document.cookie = `${name}=${encodeURIComponent(value ?? '')}; expires=${expires}; path=/` +
        (domain ? `; domain=${domain}` : '');
    localStorage.setItem(`cookie-expires:${name}`, expires);
}

function deleteCookie(name, domain) {
    document.cookie = `${name}=; expires=Thu, 01 Jan 1970 00:00:00 GMT; path=/` + (domain ? `; domain=${domain}` : '');
    localStorage.removeItem(`cookie-expires:${name}`);
}

function checkCookieExists(name) {
    return document.cookie.split('; ').some(c => c.startsWith(`${name}=`));
}

// Browsers don't expose a cookie's expiry, so setCookie keeps it beside the cookie.
function checkCookieExpires(name) {
    const expires = localStorage.getItem(`cookie-expires:${name}`);
    return new Date(checkCookieExists(name) && expires ? expires : 0).toISOString();
}

function openUrlInNewTab(url) {
    window.open(url, '_blank');
}

function setSessionItem(key, value) {
    sessionStorage.setItem(key, JSON.stringify(value));
}

function getSessionItem(key) {
    return sessionStorage.getItem(key);
}

function removeSessionItem(key) {
    sessionStorage.removeItem(key);
}

// Callers name the base64 content, file name and type differently; each form is read.
function download(file) {
    const base64 = file.contentStream ?? file.base64 ?? file.content;
    const type = file.contentType ?? file.mime ?? 'application/octet-stream';
    const bytes = Uint8Array.from(atob(base64), c => c.charCodeAt(0));
    const link = document.createElement('a');
    link.href = URL.createObjectURL(new Blob([bytes], { type: type }));
    link.download = file.filename;
    document.body.appendChild(link);
    link.click();
    link.remove();
    URL.revokeObjectURL(link.href);
}

function showModal(id) {
    document.getElementById(id)?.classList.add('show');
}

function closeModal(id) {
    document.getElementById(id)?.classList.remove('show');
}

// Charts: draws the configs that the chart components (ChartComponentBase) send with Chart.js 2
// (wwwroot/lib/Chart.bundle.min.js, loaded before this file).
var belnenoCharts = {};

// Draws the chart on the canvas with this id, replacing the one drawn there before.
function loadChart(id, config) {
    if (belnenoCharts[id])
        belnenoCharts[id].destroy();
    belnenoCharts[id] = new Chart(id, toChartJsConfig(config));
}

function destroyCharts() {
    Object.keys(belnenoCharts).forEach(function (id) { belnenoCharts[id].destroy(); });
    belnenoCharts = {};
}

// ISO 8601 week number (weeks start on Monday; week 1 holds the year's first Thursday).
function getWeek(date) {
    var d = new Date(Date.UTC(date.getFullYear(), date.getMonth(), date.getDate()));
    d.setUTCDate(d.getUTCDate() + 4 - (d.getUTCDay() || 7));
    return Math.ceil(((d - Date.UTC(d.getUTCFullYear(), 0, 1)) / 86400000 + 1) / 7);
}

// 1234567.5 (or "1234567.5") gives "1 234 567,5"; a value that is no number is returned as it is.
function toFormattedAsThousands(value) {
    var n = Number(value);
    if (value === null || value === '' || isNaN(n))
        return value;
    return n.toLocaleString('sv-SE', { maximumFractionDigits: 2 });
}

// The tick formats that TickOpt.Format names: "thousands" groups the digits, "units" shows whole
// numbers only.
var chartTickFormats = {
    thousands: function (value) { return toFormattedAsThousands(value); },
    units: function (value) { return Number(value) % 1 === 0 ? value : null; }
};

// JavaScript function source (sent as a string) as a function.
function chartFunction(source) {
    return typeof source === 'string' ? new Function('return (' + source + ');')() : source;
}

// Properties set to null are left out, so Chart.js keeps its defaults; nulls inside arrays
// (gaps in the data) stay.
function withoutNulls(value) {
    if (Array.isArray(value))
        return value.map(function (x) { return x !== null && typeof x === 'object' ? withoutNulls(x) : x; });
    var result = {};
    Object.keys(value).forEach(function (key) {
        if (value[key] !== null)
            result[key] = typeof value[key] === 'object' ? withoutNulls(value[key]) : value[key];
    });
    return result;
}

// The serialized ChartConfig (camelCase) as a Chart.js 2 config.
function toChartJsConfig(config) {
    var cfg = withoutNulls(config);
    if (cfg.type === 'time-line')
        cfg.type = 'line';

    ((cfg.data || {}).datasets || []).forEach(function (ds) {
        // A single-colour dataset takes its first colour; a line's legend and points take the
        // line colour.
        if (ds.isSingleColor) {
            ['backgroundColor', 'borderColor'].forEach(function (key) {
                if (Array.isArray(ds[key]))
                    ds[key] = ds[key][0];
            });
            if (ds.backgroundColor === undefined && ds.borderColor !== undefined)
                ds.backgroundColor = ds.borderColor;
        }
        delete ds.isSingleColor;
    });

    var options = cfg.options = cfg.options || {};
    var scales = options.scales || {};
    (scales.xAxes || []).concat(scales.yAxes || []).forEach(function (axis) {
        var ticks = axis.ticks;
        if (!ticks)
            return;
        if (ticks.callback)
            ticks.callback = chartFunction(ticks.callback);
        else if (chartTickFormats[ticks.format])
            ticks.callback = chartTickFormats[ticks.format];
        delete ticks.format;
    });

    var tooltips = options.tooltips;
    if (tooltips) {
        if (tooltips.isCustom && tooltips.callbacks)
            Object.keys(tooltips.callbacks).forEach(function (key) {
                tooltips.callbacks[key] = chartFunction(tooltips.callbacks[key]);
            });
        else
            delete tooltips.callbacks;
        delete tooltips.isCustom;
    }
    return cfg;
}

// Sidebar
// Makes each region map's label (the .map-label before its svg) follow the pointer and show the
// data-label of the shape under it.
function setupMapLabel() {
    document.querySelectorAll('.map-label').forEach(label => {
        const map = label.nextElementSibling;
        if (!map || map.dataset.labelled) return;
        map.dataset.labelled = 'true';
        map.addEventListener('mousemove', e => {
            const name = e.target.getAttribute('data-label');
            const box = label.parentElement.getBoundingClientRect();
            label.textContent = name || '';
            label.style.display = name ? 'block' : 'none';
            label.style.left = (e.clientX - box.left + 12) + 'px';
            label.style.top = (e.clientY - box.top + 12) + 'px';
        });
        map.addEventListener('mouseleave', () => label.style.display = 'none');
    });
}

// The "Visa inte igen" box of the Beräkna reminder: the sidebar shows no reminder while this
// cookie exists.
function hideCalculateReminder() {
    document.cookie = 'hidecalculatereminder=true; path=/; max-age=31536000';
}
