/*
 * Plain data holders for a price quote. An OfferDataNew pairs project and customer details
 * (OtherProjectInfo) with a list of CabinetInfo entries, and each entry holds its OneLineInfo rows
 * plus area and price totals. OneLineInfo rows carry dimensions, counts and prices, and
 * SetPriceData copies a price record's name and price into the row's note and unitPrice. No type
 * here computes totals: areaSum, priceSum and totalPrice are only stored.
 */
using System.Collections.Generic;
using ModelClass;

namespace OfferQuote.Customized
{
    public class CabinetInfo
    {
        public string CabinetName { get; set; }
        public bool isCupBoard { get; set; }
        public List<OneLineInfo> linesList { get; set; }
        public float areaSum { get; set; }
        public float priceSum { get; set; }

        /// <summary>
        /// linesList keeps the caller's list reference, so later changes to that list show up in
        /// this cabinet. areaSum and priceSum start at zero.
        /// </summary>
        public CabinetInfo(List<OneLineInfo> data, bool isCupBoard, string name = "")
        {
            CabinetName = name;
            linesList = data;
            this.isCupBoard = isCupBoard;
        }
    }
    public class OfferValue
    {
        public float value;
        public string unit;
        public OfferValue(float _value, string _unit = "")
        {
            value = _value;
            unit = _unit;
        }
    }
    public class OneLineInfo
    {
        public OfferShowType type { get; set; } = OfferShowType.其他;
        public string lineClass { get; set; } = "";
        public float height { get; set; }
        public float width { get; set; }
        /// <summary>
        /// The parameterized constructor overwrites this default with its area argument, which is
        /// null when omitted, so rows built that way may have a null area.
        /// </summary>
        public OfferValue area = new OfferValue(0, "");
        public int count { get; set; }
        public string size { get; set; } = "";
        public string note { get; set; } = "";
        public float unitPrice { get; set; }
        public float totalPrice { get; set; }
        public bool isPlate { get; set; }
        public long comId { get; set; }
        public int overPart { get; set; }
        /// <summary>
        /// Private, so it is reached only through SetPriceData and GetPriceData.
        /// </summary>
        BelraDor.PriceData priceData { get; set; } = new BelraDor.PriceData();
        public OneLineInfo()
        {
        }
        public OneLineInfo(OfferShowType type = OfferShowType.其他, string clas = "", OfferValue area = null, bool isplate = false, long comId = 0, int overPart = 0, float height = 0, float width = 0, int count = 0, string size = "")
        {
            this.type = type;
            this.lineClass = clas;
            this.height = height;
            this.width = width;
            this.area = area;
            this.count = count;
            this.size = size;
            this.isPlate = isplate;
            this.comId = comId;
            this.overPart = overPart;
        }
        /// <summary>
        /// data is dereferenced directly, so a null argument throws NullReferenceException.
        /// totalPrice is not recalculated from the new unitPrice.
        /// </summary>
        public void SetPriceData(BelraDor.PriceData data)
        {
            this.priceData = data;
            note = data.name;
            unitPrice = data.price;
        }
        public BelraDor.PriceData GetPriceData()
        {
            return this.priceData;
        }
    }

    public class PlateData
    {
        public BoardDirection direction;
        public ModelAttrModifier maobj;
    }
    public class OfferDataNew
    {                      
        public List<CabinetInfo> data { get; set; } = new List<CabinetInfo>();
        public OtherProjectInfo info { get; set; }

        /// <summary>
        /// Both arguments are stored as given, which replaces the initializer's empty list; passing
        /// null leaves data null.
        /// </summary>
        public OfferDataNew(OtherProjectInfo otherInfo, List<CabinetInfo> cabData)
        {
            info = otherInfo;
            data = cabData;
        }
    }
    public class OtherProjectInfo
    {
        public string proName { get; set; } = "未保存的方案";
        public string cusName { get; set; } = "";
        public string cusPhone { get; set; } = "";
        public string address { get; set; } = "";
        /// <summary>
        /// creatDate has no default, so it stays null unless set.
        /// </summary>
        public string creatDate { get; set; }
        public bool offerclass { get; set; } = true;
        public string userName { get; set; } = "";
        public OtherProjectInfo()
        {
        }
        /// <summary>
        /// offerclass keeps its default of true and creatDate stays null.
        /// </summary>
        public OtherProjectInfo(string name, string customer_name, string phone, string address)
        {
            proName = name;
            cusName = customer_name;
            cusPhone = phone;
            this.address = address;
        }

    }
}
