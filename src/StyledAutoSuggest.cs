/*
 * Renders a text box with a client-side suggestion list inside a div, plus a hidden field that
 * receives the identifier of the chosen suggestion. CreateChildControls builds the text box, the
 * hidden field and an optional label; OnPreRender then adds the script and styles to the page head
 * and appends a script that binds the suggestion library to the text box, querying the URL built
 * from ServicePath and ServiceMethod. When the user picks an entry, the script's callback writes
 * its id into the hidden field, and on the next postback SelectedValue finds that field among the
 * posted form keys. Settings are kept in ViewState so they survive postbacks; ServicePath and
 * ServiceMethod have no default and must be set before prerender.
 */
using System;
using System.ComponentModel;
using System.Text;

using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Web;



namespace ClassLibrary1
{
    public class StyledAutoSuggest : System.Web.UI.WebControls.CompositeControl
    {
        /// <summary>
        /// Reads the raw request form, so it stays "" until a postback carries the hidden field,
        /// and is also "" when nothing was picked into it.
        /// </summary>
        public string SelectedValue
        {
            get
            {
                // Looks for the posted key that is this control's hidden field's name: its
                // UniqueID, then the child ID built in CreateChildControls.
                string hiddenName = this.UniqueID + this.IdSeparator + this.ClientID + "_hidd";
                // Works like indexing Form by the name, except that a key that was not posted
                // gives "" rather than null.
                foreach (string key in this.Page.Request.Form.Keys)
                {
                    if (key == hiddenName)
                    {
                        return this.Page.Request.Form[key];
                    }
                }

                return "";
            }
        }

        [Browsable(true)]
        public string ServiceMethod
        {
            get
            {
                // Throws instead of returning null, so OnPreRender fails at runtime on any page
                // where this property was never set in markup or code.
                if (ViewState["ServiceMethod"] == null)
                    throw new Exception("ServiceMethod must not be empty");

                return ViewState["ServiceMethod"].ToString();
            }
            set
            {
                ViewState["ServiceMethod"] = value;
            }
        }

        [Browsable(true)]
        public string ServicePath
        {
            get
            {
                // Same rule as ServiceMethod: no default, and the value is joined with
                // ServiceMethod to form the script URL.
                if (ViewState["ServicePath"] == null)
                    throw new Exception("ServicePath must not be empty");
                return ViewState["ServicePath"].ToString();
            }
            set
            {
                ViewState["ServicePath"] = value;
            }
        }

        [Browsable(true)]
        public int TextBoxSize
        {
            get
            {
                // Defaults to 30 when unset; the stored value is read back through its string
                // form.
                return ViewState["TextBoxSize"] == null ? 30 : int.Parse(ViewState["TextBoxSize"].ToString());
            }
            set
            {
                ViewState["TextBoxSize"] = value;
            }
        }

        public string LabelTitle
        {
            get
            {
                // Returns "" when unset; when set, it is rendered as the text box's label.
                return ViewState["LabelTitle"] == null ? "" : ViewState["LabelTitle"].ToString();
            }
            set
            {
                ViewState["LabelTitle"] = value;
            }
        }

        // Set our control's containing html element to the tag value 
        protected override HtmlTextWriterTag TagKey
        {
            get { return HtmlTextWriterTag.Div; }
        }

        /// <summary>
        /// Initial instances keep these fields from being null; CreateChildControls replaces both
        /// with the instances that are actually added to the tree, and OnPreRender reads their
        /// ClientIDs.
        /// </summary>
        private HtmlInputText txtAutoSuggest = new HtmlInputText();
        private HtmlInputHidden hiddenValue = new HtmlInputHidden();

        // this will ensure that the child controls are created.
        public override ControlCollection Controls
        {
            get
            {
                // Because children are built on first access, Controls.Add in OnPreRender and any
                // outside access find the text box and hidden field already in place.
                EnsureChildControls();

                return base.Controls;
            }
        }

        // Will run before the control is rendered.
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            // Render the auto suggest javascript stuffs. This only happen on runtime.
            if (!this.DesignMode)
            {
                // GetCurrent returns null when the page has no ScriptManager, and this check runs
                // before anything is added to the page head.
                ScriptManager sManager = ScriptManager.GetCurrent(this.Page);

                if (sManager == null)
                    throw new System.Web.HttpException("A ScriptManager control must exist on the current page.");

                // get the path for the javascript and the image file
                string cssPath = this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "ClassLibrary1.style.styledautosuggest.css");
                // These resource names must match the resources embedded and declared in this
                // assembly, or the generated URLs do not resolve to the files.
                string jsPath = this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "ClassLibrary1.script.bsn.AutoSuggest_2.1.3.js");

                //---------
                HtmlLink cssLink = new HtmlLink();
                cssLink.Href = cssPath;
                cssLink.Attributes["rel"] = "stylesheet";
                cssLink.Attributes["type"] = "text/css";
                //---------
                HtmlGenericControl jsInclude = new HtmlGenericControl("script");
                // The script include and the stylesheet link are built on every prerender but are
                // only added to the head inside the once-per-page block below.
                jsInclude.Attributes.Add("language", "JavaScript");
                jsInclude.Attributes.Add("type", "text/javascript");
                jsInclude.Attributes.Add("src", jsPath);
                jsInclude.Attributes.Add("alt", "bsn.AutoSuggest_2.1.3.js");

                // only plugin the style in once
                if (!this.Page.Items.Contains("styleAlreadyPut"))
                {
                    // get the path for the javascript and the image file
                    string pointerPathGif = this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "ClassLibrary1.img.as_pointer.gif");
                    // Each image URL is only known at runtime from GetWebResourceUrl, so the rules
                    // below embed it in a string and add it as an inline style element to
                    // Page.Header.
                    string pointerPathPng = this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "ClassLibrary1.img.as_pointer.png");
                    string highlightBLPath = this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "ClassLibrary1.img.hl_corner_bl.gif");
                    string highlightBRPath = this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "ClassLibrary1.img.hl_corner_br.gif");
                    string highlightTLPath = this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "ClassLibrary1.img.hl_corner_tl.gif");
                    string highlightTRPath = this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "ClassLibrary1.img.hl_corner_tr.gif");
                    string liCornerPath = this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "ClassLibrary1.img.li_corner.png");

                    string ulCornerPath = this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "ClassLibrary1.img.ul_corner.png");
                    string ulCornerBlPath = this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "ClassLibrary1.img.ul_corner_bl.gif");
                    string ulCornerBrPath = this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "ClassLibrary1.img.ul_corner_br.gif");
                    string ulCornerTlPath = this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "ClassLibrary1.img.ul_corner_tl.gif");
                    string ulCornerTrPath = this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "ClassLibrary1.img.ul_corner_tr.gif");
                    //---------
                    string fStyle1 = " div.autosuggest { " +
                        " position: absolute; " +
                        " background-position: top; " +
                        " background-repeat: no-repeat; " +
                        " padding: 10px 0 0 0; " +
                        " background-image:url('" + pointerPathGif + "');" +
                        " } ";

                    HtmlGenericControl fStyle = new HtmlGenericControl("style");
                    fStyle.Attributes.Add("type", "text/css");
                    fStyle.Controls.Add(new LiteralControl(fStyle1));
                    // Page.Header is null unless the page's head element is a server control, so
                    // this control needs a head with runat="server".
                    this.Page.Header.Controls.Add(fStyle);
                    //---------
                    string fStyle2 = " div.autosuggest div.as_header, div.autosuggest div.as_footer{ " +
                        " position: relative; " +
                        " height: 6px; " +
                        " padding: 0 6px; " +
                        " background-position: top right; " +
                        " background-repeat: no-repeat; " +
                        " overflow: hidden; " +
                        " background-image:url('" + ulCornerTrPath + "');" +
                        " } ";

                    HtmlGenericControl fStyleBottom = new HtmlGenericControl("style");
                    fStyleBottom.Attributes.Add("type", "text/css");
                    fStyleBottom.Controls.Add(new LiteralControl(fStyle2));
                    this.Page.Header.Controls.Add(fStyleBottom);
                    //---------
                    string fStyle22 = " div.autosuggest div.as_footer { " +
                        " background-image:url('" + ulCornerBrPath + "');" +
                        " } ";

                    // Header and footer first share the top-right corner image; this block, added
                    // later with equal specificity, switches the footer alone to the bottom-right
                    // image.
                    HtmlGenericControl fStyleBottom2 = new HtmlGenericControl("style");
                    fStyleBottom2.Attributes.Add("type", "text/css");
                    fStyleBottom2.Controls.Add(new LiteralControl(fStyle22));
                    this.Page.Header.Controls.Add(fStyleBottom2);

                    //---------
                    string fStyle3 = " div.autosuggest div.as_header div.as_corner, div.autosuggest div.as_footer div.as_corner{ " +
                        " position: absolute; " +
                        " top: 0; " +
                        " left: 0; " +
                        " height: 6px; " +
                        " width: 6px; " +
                        " background-position: top left; " +
                        " background-repeat: no-repeat; " +
                        " background-image:url('" + ulCornerTlPath + "');" +
                        " } ";

                    HtmlGenericControl fStyleTopLeft = new HtmlGenericControl("style");
                    fStyleTopLeft.Attributes.Add("type", "text/css");
                    fStyleTopLeft.Controls.Add(new LiteralControl(fStyle3));
                    this.Page.Header.Controls.Add(fStyleTopLeft);
                    //---------

                    string fStyle32 = " div.autosuggest div.as_footer div.as_corner { " +
                        " background-image:url('" + ulCornerBlPath + "');" +
                        " } ";

                    // Same pattern as the header and footer: both corners get the top-left image
                    // above, and this later block gives the footer corner the bottom-left image.
                    HtmlGenericControl fStyleTopLeft2 = new HtmlGenericControl("style");
                    fStyleTopLeft2.Attributes.Add("type", "text/css");
                    fStyleTopLeft2.Controls.Add(new LiteralControl(fStyle32));
                    this.Page.Header.Controls.Add(fStyleTopLeft2);
                    //---------

                    string fStyle4 = " div.autosuggest ul li.as_highlight a{ " +
                        " color: #fff; " +
                        " background-color: #1B5CCD; " +
                        " background-position: bottom right; " +
                        " background-repeat: no-repeat; " +
                        " background-image:url('" + highlightBRPath + "');" +
                        " } ";

                    HtmlGenericControl fStyleHighlight = new HtmlGenericControl("style");
                    fStyleHighlight.Attributes.Add("type", "text/css");
                    fStyleHighlight.Controls.Add(new LiteralControl(fStyle4));
                    this.Page.Header.Controls.Add(fStyleHighlight);
                    //---------
                    string fStyle5 = " div.autosuggest ul li.as_highlight a span{ " +
                        " background-position: bottom left; " +
                        " background-repeat: no-repeat; " +
                        " background-image:url('" + highlightBLPath + "');" +
                        " } ";

                    HtmlGenericControl fStyle5Highlight = new HtmlGenericControl("style");
                    fStyle5Highlight.Attributes.Add("type", "text/css");
                    fStyle5Highlight.Controls.Add(new LiteralControl(fStyle5));
                    this.Page.Header.Controls.Add(fStyle5Highlight);
                    //---------
                    string fStyle6 = " div.autosuggest ul li.as_highlight a .tl{ " +
                        " left: 0; " +
                        " background-position: bottom left; " +
                        " background-image:url('" + highlightTLPath + "');" +
                        " } ";

                    HtmlGenericControl fStyle6Highlight = new HtmlGenericControl("style");
                    fStyle6Highlight.Attributes.Add("type", "text/css");
                    fStyle6Highlight.Controls.Add(new LiteralControl(fStyle5 + fStyle6));
                    this.Page.Header.Controls.Add(fStyle6Highlight);
                    //---------
                    string fStyle7 = " div.autosuggest ul li.as_highlight a .tr {" +
                        " right: 0; " +
                        " background-position: bottom right; " +
                        " background-image:url('" + highlightTRPath + "');" +
                        " } ";

                    HtmlGenericControl fStyle7Highlight = new HtmlGenericControl("style");
                    fStyle7Highlight.Attributes.Add("type", "text/css");
                    fStyle7Highlight.Controls.Add(new LiteralControl(fStyle5 + fStyle6 + fStyle7));
                    // The script include and the stylesheet link are added after all inline
                    // styles, so on equal specificity the rules in the linked stylesheet take
                    // precedence.
                    this.Page.Header.Controls.Add(fStyle7Highlight);
                    //---------



                    this.Page.Header.Controls.Add(jsInclude);
                    //---------
                    this.Page.Header.Controls.Add(cssLink);
                    // Page.Items lasts for one request, so a second control on the same page skips
                    // every head addition, while each control still adds its own script below.
                    this.Page.Items.Add("styleAlreadyPut", "styleAlreadyPut");
                }

                // Building our javascript
                StringBuilder suggestScript = new StringBuilder();
                // For example, ServicePath "Lookup.asmx" and ServiceMethod "Find" give
                // "Lookup.asmx/Find?", which is the script URL passed in the options.
                string serviceToCall = ServicePath + "/" + ServiceMethod + "?";

                // The options ask for JSON replies, no message when nothing matches and up to
                // 10000 entries; the callback copies the chosen entry's id into the hidden field,
                // which SelectedValue later reads.
                suggestScript.Append(" var options = { " +
                    "script:\"" + serviceToCall
                    + "\", " +
                    "varname:\"input\"," +
                    "json:true," +
                    "shownoresults:false," +
                    "maxresults:10000,"
                    + "callback: function (obj) { document.getElementById('" + hiddenValue.ClientID + "').value = obj.id; }};");

                // The script instance is bound through the text box's client ID, so it must match
                // the ID assigned in CreateChildControls.
                suggestScript.Append(" var as_json = new bsn.AutoSuggest('" + txtAutoSuggest.ClientID + "', options); ");

                // add the script tag
                LiteralControl lc = new LiteralControl("<script langugage='javascript'>" + suggestScript + "</script>");

                // Added through the Controls override after the container, the script renders
                // inside this div after the text box, so the element it looks up already exists
                // when it runs.
                Controls.Add(lc);
            }
        }


        /// <summary>
        /// Child IDs are built from this.ClientID, so the rendered IDs contain the naming-container
        /// prefix twice; SelectedValue builds the hidden field's posted name the same way.
        /// </summary>
        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            HtmlGenericControl container = new HtmlGenericControl("div");

            container.ID = this.ClientID + "_container";

            // initate our textbox
            txtAutoSuggest = new HtmlInputText();
            // TextBoxSize is read only here, so changing it after the children exist leaves the
            // rendered size unchanged.
            txtAutoSuggest.Size = TextBoxSize;
            txtAutoSuggest.ID = this.ClientID + "_txt";

            // initate our hidden
            hiddenValue = new HtmlInputHidden();
            hiddenValue.ID = this.ClientID + "_hidd";

            // The label is added only when LabelTitle is not empty; AssociatedControlID makes it
            // render as a label tied to the text box.
            if (LabelTitle != "")
                container.Controls.Add(new Label { Text = LabelTitle, AssociatedControlID = txtAutoSuggest.ID });
            container.Controls.Add(txtAutoSuggest);
            container.Controls.Add(hiddenValue);

            // The container is the only child added here, so the text box and hidden field render
            // inside it, and it sits inside this control's own div.
            Controls.Add(container);
        }

    }
}
