// The shop front's Ajax calls: the register form's name and email checks, and the search box.
function check(action, input) {
    fetch("/Home/" + action + "?cat=" + encodeURIComponent(input.value))
        .then(function (r) { return r.text(); })
        .then(function (html) { document.getElementById(action).innerHTML = html; });
}

function quickSearch(form) {
    fetch("/Home/aSearch", { method: "POST", body: new URLSearchParams(new FormData(form)) })
        .then(function (r) { return r.json(); })
        .then(function (items) {
            var list = document.getElementById("found");
            list.innerHTML = "";
            items.forEach(function (i) {
                list.appendChild(document.createElement("li")).textContent = i.name + " - " + i.brand + " - " + i.price;
            });
        });
    return false;
}
