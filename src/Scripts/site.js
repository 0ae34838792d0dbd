// The shop front's Ajax calls: the register form's name and email checks, and the search box.
function check(action, input) {
    fetch("/Home/" + action + "?cat=" + encodeURIComponent(input.value))
        .then(function (r) { return r.text(); })
        .then(function (html) { document.getElementById(action).innerHTML = html; });
}
