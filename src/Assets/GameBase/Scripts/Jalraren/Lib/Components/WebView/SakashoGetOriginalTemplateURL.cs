/*
 * Asks SakashoSupportSite for a signed URL to a named original template and exposes the URL and
 * its temporary token once the response is parsed. The constructor stores the template name and
 * the completion callback. The base transaction calls SendSakashoRequest, which passes the base
 * class's success and error handlers. On success, Deserialize fills UrlWithToken and Token; on
 * error, SetSakashoError wraps the error under the TOKEN_VIEW API code.
 */
using TeldaRel.Transaction;
using Jalraren.Lib.Transaction;
using Jalraren.Lib.Utility;

namespace Jalraren.Lib.Components
{
    public class SakashoGetOriginalTemplateURL : SakashoTransactionObject
    {
        public string UrlWithToken { get; private set; }
        public string Token { get; private set; }

        private string templateName;

        /// <summary>
        /// Private, so callers must go through the constructor that takes a template name.
        /// </summary>
        SakashoGetOriginalTemplateURL() : base() { }

        public SakashoGetOriginalTemplateURL(string templateName, SakashoTransactionCallback sakashoCallback = null) : base()
        {             
            this.sakashoCallback = sakashoCallback;
            this.templateName = templateName;
        }

        protected override void SendSakashoRequest()
        {
            SakashoSupportSite.GetOriginalTemplateURL(this.templateName, SakashoSuccessCallback, SakashoErrorCallback);
        }

        protected override void SetSakashoError(SakashoError error)
        {
            ErrorObj = new TransactionError(SakashoApiCode.TOKEN_VIEW, error);
        }

        protected override void Deserialize(string json)
        {
            var data = base.ParseSakashoResponseCommon(json);

            // A missing key or a non-string value makes the cast or the lookup fail here.
            UrlWithToken = (string)data["url_with_token"];
            Token = (string)data["sss_temporary_token"];
        }
    }
}
