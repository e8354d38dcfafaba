namespace CalneDor.AnythingSlider
{
    public partial class ViewAnythingSlider
    {
        protected global::System.Web.UI.WebControls.Label lblVerificationMessage;
        protected global::System.Web.UI.WebControls.Panel plValidation;
        protected global::System.Web.UI.WebControls.Panel plAnythingSlider;
        protected global::System.Web.UI.WebControls.PlaceHolder phjQueryScripts;
        protected global::System.Web.UI.WebControls.Literal litHtml;
        protected global::System.Web.UI.WebControls.Panel pnlTrial;
        protected global::System.Web.UI.WebControls.Label lblTrial;
    }
}
