using System;

namespace DorriLor.Classes
{
    /// <summary>
    /// コントロールコードジェネレーター
    /// </summary>
    class RetCodeGenerator
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public RetCodeGenerator()
        { }

        /// <summary>
        /// コントロールコードの生成
        /// </summary>
        /// <param name="productCd">製品コード</param>
        /// <param name="retCode">コントロールコード</param>
        /// <returns>製品＋コントロールコード</returns>
        public int generateCode(String productCd, int retCode)
        {
            // コントロールコード
            int ret = -1;     

            try
            {
                // Adds the outcome to the product code, so "300" with 10 gives 310. Text that is
                // empty, non-numeric or out of int range leaves -1.
                ret = int.Parse(productCd) + retCode;
            }
            catch (Exception)
            { }

            // -1 is also the code Main uses for bad arguments, so a parse failure cannot be told
            // apart from it.
            return ret;
        }
    }
}
