// Fits adaptable texts to their boxes: the components import this module on their first render
// and then call the global resizeBox().
export function resizeBox() {
    for (const element of document.querySelectorAll('.fit-text, .adaptative-text')) {
        element.style.fontSize = '';
        let size = parseFloat(getComputedStyle(element).fontSize);
        while (size > 8 && (element.scrollWidth > element.clientWidth || element.scrollHeight > element.clientHeight)) {
            size -= 1;
            element.style.fontSize = size + 'px';
        }
    }
}

window.resizeBox = resizeBox;
