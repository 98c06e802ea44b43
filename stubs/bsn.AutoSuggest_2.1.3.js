/* Stand-in for the third-party bsn.AutoSuggest 2.1.3 script, which no package registry serves.
   Written for StyledAutoSuggest from the options that control passes (script, varname, maxresults,
   callback; the answer is always read as JSON and nothing shows when there is no result).
   ClassLibrary1.csproj embeds it as ClassLibrary1.script.bsn.AutoSuggest_2.1.3.js. */
var bsn = bsn || {};

bsn.AutoSuggest = function (id, options) {
    var input = document.getElementById(id);
    var list = null, request = null;
    input.setAttribute("autocomplete", "off");

    function hide() {
        if (list) list.parentNode.removeChild(list);
        list = null;
    }

    function edge(name) {
        var div = document.createElement("div"), corner = document.createElement("div");
        div.className = name;
        corner.className = "as_corner";
        div.appendChild(corner);
        return div;
    }

    function show(items) {
        hide();
        if (!items.length) return;
        var box = input.getBoundingClientRect(), ul = document.createElement("ul");
        list = document.createElement("div");
        list.className = "autosuggest";
        list.style.left = (box.left + window.pageXOffset) + "px";
        list.style.top = (box.bottom + window.pageYOffset) + "px";
        list.style.width = box.width + "px";
        items.slice(0, options.maxresults).forEach(function (item) {
            var li = document.createElement("li"), a = document.createElement("a"), span = document.createElement("span");
            a.href = "#";
            span.appendChild(document.createTextNode(item.value));
            if (item.info) {
                var small = document.createElement("small");
                small.appendChild(document.createTextNode(item.info));
                span.appendChild(small);
            }
            a.appendChild(span);
            li.appendChild(a);
            ul.appendChild(li);
            li.onmouseover = function () {
                var lit = ul.getElementsByClassName("as_highlight");
                if (lit.length) lit[0].className = "";
                li.className = "as_highlight";
            };
            a.onclick = function () {
                input.value = item.value;
                hide();
                if (options.callback) options.callback(item);
                return false;
            };
        });
        list.appendChild(edge("as_header"));
        list.appendChild(ul);
        list.appendChild(edge("as_footer"));
        document.body.appendChild(list);
    }

    input.onkeyup = function () {
        if (request) request.abort();
        if (!input.value) return hide();
        var sent = request = new XMLHttpRequest();
        sent.open("GET", options.script + options.varname + "=" + encodeURIComponent(input.value));
        sent.onload = function () {
            show(sent.status == 200 ? JSON.parse(sent.responseText).results : []);
        };
        sent.send();
    };
};
