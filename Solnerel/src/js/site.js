function TakeAsFirstPage(link) {
    var url = location.protocol + '//' + location.host + '/Main.aspx';
    try {
        link.style.behavior = 'url(#default#homepage)';
        link.setHomePage(url);
    } catch (e) {
        alert('Задайте ' + url + ' като начална страница от настройките на браузъра.');
    }
    return false;
}

function AddToFavorites() {
    try {
        window.external.AddFavorite(location.href, document.title);
    } catch (e) {
        alert('Натиснете Ctrl+D, за да добавите страницата в любими.');
    }
    return false;
}
