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
