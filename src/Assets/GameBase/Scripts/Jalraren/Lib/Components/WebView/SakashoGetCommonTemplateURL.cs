/*
 * Asks the support-site SDK for a common template page URL. SendRequest in the base class calls
 * SendSakashoRequest. On success, url_with_token from the reply is stored in UrlWithToken; on
 * failure, the error is wrapped with the TOKEN_VIEW code.
 */
using TeldaRel.Transaction;
using Jalraren.Lib.Transaction;

namespace Jalraren.Lib.Components
{
    public class SakashoGetCommonTemplateURL : SakashoTransactionObject
    {
        public string UrlWithToken { get; private set; }

        private string templateName;

        public SakashoGetCommonTemplateURL(string templateName, SakashoTransactionCallback sakashoCallback) : base()
        {
            this.sakashoCallback = sakashoCallback;
            this.templateName = templateName;
        }

        protected override void SendSakashoRequest()
        {
            SakashoSupportSite.GetCommonTemplateURL(this.templateName, SakashoSuccessCallback, SakashoErrorCallback);
        }

        protected override void SetSakashoError(SakashoError error)
        {
            ErrorObj = new TransactionError(SakashoApiCode.TOKEN_VIEW, error);
        }

        protected override void Deserialize(string json)
        {
            var data = base.ParseSakashoResponseCommon(json);

            // Throws if the reply has no url_with_token key, if its value is not a string, or if
            // parsing gave null.
            UrlWithToken = (string)data["url_with_token"];
        }
    }
}
