// Functions the kiosk pages call through JS interop.

// Keeps telling the app that this browser shows it: the kiosk's gRPC IsAvailable is true while
// the last call is under 15 s old.
window.saveRef = function (dotNetRef) {
    const ping = () => dotNetRef.invokeMethodAsync('IsAlive').catch(() => { });
    ping();
    if (window.isAliveTimer) {
        clearInterval(window.isAliveTimer);
    }
    window.isAliveTimer = setInterval(ping, 5000);
};

window.goBack = function () {
    history.back();
};

window.goBackMultiple = function (count) {
    history.go(-count);
};

window.resizeBox = window.resizeBox || function () { };

// Opens and closes the country list of the phone number field.
window.phoneNumberContent = function () {
    const button = document.querySelector('.dropdown-btn');
    const content = document.getElementById('dropdown-content');
    if (!button || !content) {
        return;
    }
    button.addEventListener('click', event => {
        event.preventDefault();
        content.classList.toggle('show');
    });
    content.addEventListener('click', event => {
        if (event.target.closest('.dropdown-item')) {
            content.classList.remove('show');
        }
    });
};

// Tells the component when the element scrolls, so that scrolling keeps the page awake.
window.addScrollEventListener = function (elementId, dotNetRef) {
    const element = document.getElementById(elementId);
    if (!element) {
        return;
    }
    element.addEventListener('scroll', () => {
        dotNetRef.invokeMethodAsync('OnScroll', element.scrollTop, element.scrollHeight, element.clientHeight);
    });
};
