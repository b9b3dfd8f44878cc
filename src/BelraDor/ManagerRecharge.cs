namespace BelraDor
{
    /// <summary>
    /// 苹果内购 收据校验请求
    /// </summary>
    public class ReqIOSRecript
    {
        /// <summary>
        /// 收据数据
        /// </summary>
        public string receipt_data;
    }

    /// <summary>
    /// 苹果内购 收据校验返回
    /// </summary>
    public class RetIOSReceipt
    {
        /// <summary>
        /// 校验状态
        /// </summary>
        public int status;
        /// <summary>
        /// 收据信息
        /// </summary>
        public IOSReceiptData receipt;
    }

    /// <summary>
    /// 苹果内购 收据信息
    /// </summary>
    public class IOSReceiptData
    {
        /// <summary>
        /// Every receipt field is kept as a string, including the millisecond times and quantity,
        /// so numeric use needs parsing first.
        /// </summary>
        public string original_purchase_date_pst;
        public string purchase_date_ms;
        public string unique_identifier;
        public string original_transaction_id;
        public string bvrs;
        public string transaction_id;
        public string quantity;
        public string unique_vendor_identifier;
        public string item_id;
        public string original_purchase_date;
        public string product_id;
        public string purchase_date;
        public string is_trial_period;
        public string purchase_date_pst;
        public string bid;
        public string original_purchase_date_ms;
    }

    /// <summary>
    /// 苹果充值项
    /// </summary>
    public class AppleRecharge
    {
        /// <summary>
        /// 充值项ID
        /// </summary>
        public long id;
        /// <summary>
        /// 商品标识
        /// </summary>
        public string identity;
        /// <summary>
        /// 名称
        /// </summary>
        public string name;
        /// <summary>
        /// 是否临时
        /// </summary>
        public bool provisional;
    }
}
