using System.Web.UI;

// The resources that StyledAutoSuggest asks WebResource.axd for; each is embedded under this name by ClassLibrary1.csproj.
[assembly: WebResource("ClassLibrary1.style.styledautosuggest.css", "text/css")]
[assembly: WebResource("ClassLibrary1.script.bsn.AutoSuggest_2.1.3.js", "text/javascript")]
[assembly: WebResource("ClassLibrary1.img.as_pointer.gif", "image/gif")]
[assembly: WebResource("ClassLibrary1.img.as_pointer.png", "image/png")]
[assembly: WebResource("ClassLibrary1.img.hl_corner_bl.gif", "image/gif")]
[assembly: WebResource("ClassLibrary1.img.hl_corner_br.gif", "image/gif")]
[assembly: WebResource("ClassLibrary1.img.hl_corner_tl.gif", "image/gif")]
[assembly: WebResource("ClassLibrary1.img.hl_corner_tr.gif", "image/gif")]
[assembly: WebResource("ClassLibrary1.img.li_corner.png", "image/png")]
[assembly: WebResource("ClassLibrary1.img.ul_corner.png", "image/png")]
[assembly: WebResource("ClassLibrary1.img.ul_corner_bl.gif", "image/gif")]
[assembly: WebResource("ClassLibrary1.img.ul_corner_br.gif", "image/gif")]
[assembly: WebResource("ClassLibrary1.img.ul_corner_tl.gif", "image/gif")]
[assembly: WebResource("ClassLibrary1.img.ul_corner_tr.gif", "image/gif")]
