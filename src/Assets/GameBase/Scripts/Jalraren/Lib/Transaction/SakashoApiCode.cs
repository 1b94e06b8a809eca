/*
 * String identifiers put into a TransactionError to name which Sakasho API call failed.
 */
namespace Jalraren.Lib.Transaction
{
    /// <summary>
    /// エラー報告に使う Sakasho API の識別子
    /// </summary>
    public static class SakashoApiCode
    {
        public const string TOKEN_VIEW = "TOKEN_VIEW";
        public const string GET_PLAYER_STATUS = "GET_PLAYER_STATUS";
        public const string CREATE_PLAYER = "CREATE_PLAYER";
    }
}
