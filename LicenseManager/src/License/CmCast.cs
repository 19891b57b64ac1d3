/*
 * Product kinds that choose a login session, and login error kinds, each with an explicit numeric
 * value.
 */
namespace CmCast
{
    /// <summary>製品区分（ログインセッションの種類）</summary>
    public enum PRODUCT_KBN
    {
        PRODUCT_KBN_LS_INT = 0,
        PRODUCT_KBN_LS = 1,
        PRODUCT_KBN_ESCON = 2,
    }

    /// <summary>ログイン結果のエラー区分</summary>
    public enum E_ERR_KBN
    {
        E_ERR_KBN_NONE = 0,
        E_ERR_KBN_OUT_OF_SERIAL = 8,
    }
}
