/*
 * Builds the AI backend endpoint addresses and the values used to sign requests. There are two
 * signing schemes. The v2 body sign is an MD5 over phone, the public salt and the action name. The
 * legacy header scheme hashes the logged-in user's id and a timestamp with OldSalt into a Token,
 * and upload requests also get a Sign over the file's SHA-256 string. Both header builders read
 * the current user from ConfigDataManger, so they only work after login data is present. Each call
 * takes a fresh timestamp, which is shared by every hash in that dictionary.
 */
using System;
using System.Collections.Generic;
using CommFun;

namespace BelraDor
{
    /// <summary>
    /// AI 相关接口地址与请求签名。
    /// </summary>
    public static class APIConfigNew
    {
        /// <summary>
        /// AI 共享后端正式环境。
        /// </summary>
        private const string FormalURL = "https://api.render-service.example/";
        /// <summary>
        /// AI 图片历史v2接口
        /// </summary>
        public const string API_AIURL = "https://v2.api.render-service.example/render.php";
        /// <summary>
        /// Salt placed between phone and action in GetAISige, so changing it changes every v2 sign
        /// value the client produces.
        /// </summary>
        public const string salt = "YOUR_AI_SIGN_SALT";

        /// <summary>
        /// 当前 AI 请求根地址。
        /// </summary>
        private const string CurrentURL = FormalURL;
        /// <summary>
        /// 旧字典接口使用的签名盐值。
        /// </summary>
        private const string OldSalt = "YOUR_LEGACY_SIGN_SALT";
        /// <summary>
        /// AI 上传文件回填使用的公共地址。
        /// </summary>
        public static string API_CommonGetFileURL => "https://api.render-service.example/v1/file/url";

        /// <summary>
        /// v2通用请求体里的sign签名值。
        /// </summary>
        public static string GetAISige(string phone, string action)
        {
            // The pieces are joined with no separator, in the order phone, salt, action. For
            // example, phone "p1" and action "list" hash "p1" + salt + "list". When GetAIPhone
            // returns an empty string, the hash covers only salt + action.
            return Crypt.MD5Hash(phone + salt + action);
        }

        /// <summary>
        /// 获取v2通用请求体里的phone，自动从登录状态里拿。
        /// </summary>
        public static string GetAIPhone()
        {
            // Each null-conditional step falls back to an empty string, so this never throws when
            // the manager, status, info or phone is missing. The header builders below do not have
            // this fallback.
            return ConfigDataManger.Instance?.userInfoStatus?.info?.phone ?? "";
        }

        /// <summary>
        /// The token is the MD5 of id, then timestamp, then OldSalt. Both header builders produce
        /// it, so both carry the same kind of Token header.
        /// </summary>
        private static string AIRequestToken(string id, string timestamp)
        {
            return Crypt.MD5Hash($"{id}{timestamp}{OldSalt}");
        }

        /// <summary>
        /// OldSalt comes first here, then the SHA-256 string, then the timestamp. This is a
        /// different order from the token, and each order is part of the signature format.
        /// </summary>
        private static string AIUploadSign(string sha256, string timestamp)
        {
            return Crypt.MD5Hash($"{OldSalt}{sha256}{timestamp}");
        }

        /// <summary>
        /// Builds the headers for legacy JSON requests, with a new dictionary on each call so
        /// callers may change it freely.
        /// </summary>
        public static Dictionary<string, string> GetAIRequestHeads()
        {
            // There are no null checks on this chain. If there is no manager, user status or info,
            // a NullReferenceException is thrown instead of returning headers.
            var id = ConfigDataManger.Instance.userInfoStatus.info.id.ToString();
            // The timestamp is read once so that the value hashed into Token is exactly the value
            // sent in the Timestamp header. A second read could cross a second boundary and break
            // the match.
            var timestamp = CommFuns.GetStringForTimeForS();
            return new Dictionary<string, string>
            {
                { "Content-Type", "application/json" },
                { "Token", AIRequestToken(id, timestamp) },
                { "ID", id },
                { "Timestamp", timestamp },
            };
        }

        /// <summary>
        /// Upload headers leave out Content-Type, leaving the request body type to the caller. The
        /// sha256 argument is hashed exactly as given, so its text form such as letter case
        /// matters.
        /// </summary>
        public static Dictionary<string, string> GetAIUploadHeads(string sha256)
        {
            // Same unchecked user lookup as GetAIRequestHeads, so it throws the same way when no
            // user info is loaded.
            var id = ConfigDataManger.Instance.userInfoStatus.info.id.ToString();
            // One timestamp feeds both Token and Sign, so both hashes and the Timestamp header
            // describe the same second.
            var timestamp = CommFuns.GetStringForTimeForS();
            return new Dictionary<string, string>
            {
                { "Token", AIRequestToken(id, timestamp) },
                { "Sign", AIUploadSign(sha256, timestamp) },
                { "ID", id },
                { "Timestamp", timestamp },
            };
        }

        /// <summary>
        /// 查询 AI 图片消耗白钻价格：/legacy/price/diamond。
        /// </summary>
        public static string API_AIPrice => $"{CurrentURL}legacy/price/diamond";
        /// <summary>
        /// 上传文件：/legacy/upload/file。
        /// </summary>
        public static string API_AIUpload => $"{CurrentURL}legacy/upload/file";
        /// <summary>
        /// 获取外部图片生成提示词：/legacy/image/prompt。
        /// </summary>
        public static string API_AIImagePrompt => $"{CurrentURL}legacy/image/prompt";
        /// <summary>
        /// 创建 v2 AI 图片生成任务，提交白钻扣费：/legacy/image/generate。
        /// </summary>
        public static string API_AIImageCreate => $"{CurrentURL}legacy/image/generate";
        /// <summary>
        /// 查询 v2 AI 图片生成结果：/legacy/image/result。
        /// </summary>
        public static string API_AIImageResult => $"{CurrentURL}legacy/image/result";
        /// <summary>
        /// 查询 v2 AI 图片会话列表及生成结果：/legacy/image/session。
        /// </summary>
        public static string API_AIImageSessionList => $"{CurrentURL}legacy/image/session";
        /// <summary>
        /// 删除 v2 AI 图片历史图片和会话结果：/legacy/image/delete。
        /// </summary>
        public static string API_AIImageDelete => $"{CurrentURL}legacy/image/delete";

        /// <summary>
        /// 获取外部或追加场景视频提示词：/legacy/video/prompt。
        /// </summary>
        public static string API_AIVideoPrompt => $"{CurrentURL}legacy/video/prompt";
        /// <summary>
        /// 创建 v2 AI 视频生成任务，提交白钻扣费：/legacy/video/generate。
        /// </summary>
        public static string API_AIVideoCreate => $"{CurrentURL}legacy/video/generate";
        /// <summary>
        /// 查询 v2 AI 视频生成记录：/legacy/video/result。
        /// </summary>
        public static string API_AIVideoResult => $"{CurrentURL}legacy/video/result";
        /// <summary>
        /// 查询 v2 AI 视频历史会话：/legacy/video/session。
        /// </summary>
        public static string API_AIVideoSessionList => $"{CurrentURL}legacy/video/session";
        /// <summary>
        /// 删除 v2 AI 视频历史视频和会话结果：/legacy/video/delete。
        /// </summary>
        public static string API_AIVideoDelete => $"{CurrentURL}legacy/video/delete";

        /// <summary>
        /// v2 AI 模型生成接口；当前未提供。
        /// </summary>
        public static string API_AIModelCreate => null;
        /// <summary>
        /// v2 AI 模型结果查询接口；当前未提供。
        /// </summary>
        public static string API_AIModelResult => null;
        /// <summary>
        /// v2 AI 模型历史列表接口；当前未提供。
        /// </summary>
        public static string API_AIModelSessionList => null;
        /// <summary>
        /// v2 AI 模型历史删除接口；当前未提供。
        /// </summary>
        public static string API_AIModelDelete => null;

        /// <summary>
        /// v2 AI 全景图列表：/legacy/render/list。
        /// </summary>
        public static string API_AIPanoramicList => $"{CurrentURL}legacy/render/list";
        /// <summary>
        /// v2 AI 全景图详情：/legacy/render/detail。
        /// </summary>
        public static string API_AIPanoramicDetail => $"{CurrentURL}legacy/render/detail";
        /// <summary>
        /// v2 AI 全景图创建：/legacy/render/create。
        /// </summary>
        public static string API_AIPanoramicCreate => $"{CurrentURL}legacy/render/create";
        /// <summary>
        /// v2 AI 全景图编辑：/legacy/render/edit。
        /// </summary>
        public static string API_AIPanoramicEdit => $"{CurrentURL}legacy/render/edit";
        /// <summary>
        /// v2 AI 全景图删除：/legacy/render/delete。
        /// </summary>
        public static string API_AIPanoramicDelete => $"{CurrentURL}legacy/render/delete";

        /// <summary>
        /// 查询白钻套餐：/legacy/power/plan。
        /// </summary>
        public static string API_PowerPlan => $"{CurrentURL}legacy/power/plan";
        /// <summary>
        /// v2 用户白钻余额查询接口；当前未提供。
        /// </summary>
        public static string API_PowerRemain => null;
        /// <summary>
        /// 创建白钻支付订单：/legacy/power/pay。
        /// </summary>
        public static string API_PowerPay => $"{CurrentURL}legacy/power/pay";
        /// <summary>
        /// 查询白钻支付订单状态：/legacy/power/order/status。
        /// </summary>
        public static string API_PowerOrderStatus => $"{CurrentURL}legacy/power/order/status";
        /// <summary>
        /// 白钻月卡：/legacy/power/card。
        /// </summary>
        public static string API_PowerCard => $"{CurrentURL}legacy/power/card";
    }
}
