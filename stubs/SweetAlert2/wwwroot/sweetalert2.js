// Replacement for the script of CurrieTechnologies.Razor.SweetAlert2, which no registry here serves.
// fire(options) shows a message box, or a toast when options.toast is set, and closes it after
// options.timer milliseconds or when its OK button is pressed.
const icons = { Info: 'ℹ' };
const places = { 'top-start': 'top:1rem;left:1rem', 'top-end': 'top:1rem;right:1rem', 'center': 'top:40%;left:50%;transform:translate(-50%,-50%)' };

export function fire(o) {
    const box = document.createElement('div');
    box.className = 'swal2-popup' + (o.toast ? ' swal2-toast' : '');
    box.setAttribute('role', 'alert');
    box.style.cssText = 'position:fixed;z-index:10000;padding:.75rem 1rem;border-radius:6px;box-shadow:0 2px 8px rgba(0,0,0,.3);max-width:24rem;'
        + (places[o.position] || places.center) + ';background:' + (o.background || '#fff') + ';color:' + (o.color || '#333');
    const icon = o.icon ? '<span class="swal2-icon">' + icons[o.icon] + '</span> ' : '';
    box.innerHTML = icon + (o.title ? '<h2 class="swal2-title">' + o.title + '</h2>' : '') + '<div class="swal2-html-container">' + (o.html || '') + '</div>';
    if (o.showConfirmButton) {
        const ok = document.createElement('button');
        ok.className = 'swal2-confirm';
        ok.textContent = 'OK';
        ok.onclick = () => box.remove();
        box.appendChild(ok);
    }
    document.body.appendChild(box);
    if (o.timer) setTimeout(() => box.remove(), o.timer);
}
