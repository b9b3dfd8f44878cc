/*
 * Holds the shapes for power plans, remaining balance, payment orders and usage cards. Two members
 * turn server codes into display values: unit maps vip_type to a label, and GetVipLevel maps a
 * level letter to a number.
 */
using UnityEngine;

namespace BelraDor
{
    //-------------套餐----------------
    public class ResultPowerPlan
    {
        public string title;
        public string ai_power_plan_key;
        public string vip_type;
        public double original_price;
        public double price;
        public int duration;
        public string desc;
        public string[] benefit;
        /// <summary>
        /// month and day get one-character labels. Any other value, including null, is returned
        /// unchanged.
        /// </summary>
        public string unit
        {
            get
            {
                if (vip_type == "month")
                {
                    return "月";
                }
                else if (vip_type == "day")
                {
                    return "日";
                }
                else
                {
                    return vip_type;
                }
            }
        }
    }

    public class ResultPowerRemain
    {
        public double remain_amount;
        public int remain_days;
    }
    //----------支付------------
    public class ResultPowerPay
    {
        public string pay_no;
        public string pay_url;
    }
    //---------------------
    public class ResultPowerOrderStatus
    {
        public int pay_status; //0: 待支付 1:已支付2：订单失效
    }

    //---------------
    public class ResultPowerCard
    {
        public int id;
        public string level;
        public int ai_total_times;
        public int ai_usage_times;
        public string power_expire_at;
        public string power_start_at;

        public ResultPowerCard()
        {

        }

        /// <summary>
        /// This constructor leaves power_start_at null.
        /// </summary>
        public ResultPowerCard(int id, string level, int ai_total_times, int ai_usage_times, string power_expire_at)
        {
            this.id = id;
            this.level = level;
            this.ai_total_times = ai_total_times;
            this.ai_usage_times = ai_usage_times;
            this.power_expire_at = power_expire_at;
        }
        /// <summary>
        /// 0游客 1 strusdio 2 fans 3 mecenat 5 blender
        /// </summary>
        /// <returns></returns>
        public int GetVipLevel()
        {
            // The match is case-sensitive: S gives 1 and T gives 5, while V, lower-case letters,
            // unknown letters and null all give 0. The value 4 is never returned.
            if (level == "V")
            {
                return 0;
            }
            else if (level == "S")
            {
                return 1;
            }
            else if (level == "F")
            {
                return 2;
            }
            else if (level == "M")
            {
                return 3;
            }
            else if (level == "T")
            {
                return 5;
            }
            else
            {
                return 0;
            }
        }
    }
}
