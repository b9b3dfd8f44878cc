namespace BelraDor
{
    //功能开关类型
    public enum FunctionalKey
    {
        /// <summary>
        /// The indices in the comments (0–13) are the implicit values, so new switches belong at
        /// the end to keep them.
        /// </summary>
        full_cabinet,           //0：整柜
        single_cabinet,         //1：单柜
        vision3D,               //2：3D视角
        vision2D,               //3：2D视角
        share,                  //4：云分享
        upload,                 //5：云上传
        download,               //6：云下载
        personal_detai,         //7：个人信息
        enterprise_detail,      //8：企业信息
        ar,                     //9：AR分享
        vr,                     //10：VR全景
        offer,                  //11：报价单
        output,                 //12：渲染出图
        backup,                 //13：数据备份
    }
}
