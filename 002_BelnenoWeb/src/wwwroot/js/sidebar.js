// The page functions the sidebar, the region map and the search page's modals call.

// Shows the dialog with the given element id (Modal, CalculateModal, ShortCalculateModal).
function showModal(id) {
    document.getElementById(id)?.classList.add('show');
}

function closeModal(id) {
    document.getElementById(id)?.classList.remove('show');
}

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
