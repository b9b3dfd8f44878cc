/*
 * Wraps the backend's JSON and multipart upload endpoints behind one shared instance. Each call
 * turns a typed request object into a body, sends it, and hands the caller typed results through
 * callbacks. Every public method null-checks its input, serializes it with JsonHelper, and passes
 * it to Request or RequestUploadFile. Those two first check connectivity, then route the finished
 * UnityWebRequest through ParseRequest, which reads the common envelope, shows the server message
 * for any non-zero code, and decides whether the caller's callback runs. Public methods then
 * convert the envelope's data and pageinfo objects into result types, and creation calls refresh
 * user info before answering.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using CommFun;
using Manager;
using DG.Tweening;
using ZalreRen;
using Newtonsoft.Json;

namespace BelraDor
{
    /// <summary>
    /// Keeps no per-call state. Apart from the shared static instance, the only field is a header
    /// dictionary that no method here writes to after construction.
    /// </summary>
    public class APIRequestNew
    {
        /// <summary>
        /// 后台接口错误code
        /// </summary>
        private enum CodeType
        {
            /// <summary>
            /// ParseRequest casts the envelope's integer code to this enum, and 0 is the only
            /// success value. An integer with no member here, say 4999, still casts without error
            /// and lands in the switch's default case, which reports failure to the caller.
            /// </summary>
            SuccessCode = 0,
            Code_4001 = 4001, //缺少必要参数
            Code_4002 = 4002, //无权保存图片
            Code_4003 = 4003, //上传图片需要大于100KB
            Code_4004 = 4004, //渲染室内图，不要少于2张图，多于6张图
            Code_4005 = 4005, //请检查是否属于该用户的资源记录
            Code_4006 = 4006, //免费试用未开始
            Code_4007 = 4007, //缺少必要参数，重新步骤
            Code_4008 = 4008, //免费试用已结束
            Code_4009 = 4009, //非法请求
            Code_4010 = 4010, //token验证失败、无权限请求（这种情况需要跳转登录）
            Code_4011 = 4011, //渲染任务数已满10个，提示：任务过多，请稍后创建任务
            Code_4012 = 4012, //文字内容违规
            Code_4013 = 4013, //图片上传失败
            Code_4014 = 4014, //图片不符合内容规范
            Code_4015 = 4015, //数据解析错误
            Code_4016 = 4016, //扣费失败
            Code_4017 = 4017, //数字人作品，积分不足
            Code_4018 = 4018, //图生图作品，积分不足
            Code_4019 = 4019, //文生图作品，积分不足
            Code_4020 = 4020, //图生视频作品，积分不足
            Code_4021 = 4021, //AI模特，积分不足
            Code_4022 = 4022, //code_desc
            Code_4023 = 4023, //AI-白天转夜晚，积分不足
            Code_4024 = 4024, //出图模式，积分不足
            Code_4025 = 4025, //渲染场景模式，积分不足
            Code_4026 = 4026, //素材任一模式，积分不足
            Code_4027 = 4027, //结构层次模式，积分不足
            Code_4028 = 4028, //transform参数无效
            Code_4102 = 4102, //请求过于频繁，请稍后再试，提示：请求过多，请稍后再试
            Code_5001 = 5001, //此图不可编辑
            Code_5002 = 5002, //此图片编辑任务已存在
        }

        /// <summary>
        /// Created eagerly when the type is first used. Get always returns this one object, so
        /// every caller shares it.
        /// </summary>
        private static APIRequestNew _instance = new APIRequestNew();

        public static APIRequestNew Get()
        {
            return _instance;
        }

        /// <summary>
        /// Empty dictionary passed as the headers of RequestCommonUploadFile; nothing in this class
        /// adds entries to it.
        /// </summary>
        private Dictionary<string, string> headers = new Dictionary<string, string>();

        /// <summary>
        /// Sends a multipart form through ZalrerenHTTPRequest and feeds the finished request to
        /// ParseRequest. The caller's callback runs only when ParseRequest invokes it. A retry
        /// re-sends the very same form list, so sections already appended by AddFormSectionVerify
        /// go out again as they are rather than being added a second time.
        /// </summary>
        private void RequestUploadFile(string url, List<IMultipartFormSection> wwwForm,
            Dictionary<string, string> headers, Action<ResultBase, bool> CallBack)
        {
            // Without a network the request is not sent at all, and the callback is not invoked on
            // this path. The dialog's confirm button calls this method again with the same
            // arguments, so a device that is still offline simply sees the dialog again; the other
            // button quits the application.
            if (CommFuns.ExamineNetwork() == 0) //0是无网络
            {
                ManagerMessage.Get().AffirmFrameView(ELanguageCode.e_Code7, "重连", "退出",
                    (ison) =>
                    {
                        if (ison)
                        {
                            RequestUploadFile(url, wwwForm, headers, CallBack);
                        }
                        else
                        {
                            Application.Quit();
                        }
                    }, 10, false);
                return;
            }

            // The isDone flag passed to this callback is not consulted. Success or failure is
            // judged by ParseRequest from the request's error flags and response body.
            ZalrerenHTTPRequest.Instance.UpLoadByPut(url, wwwForm, headers, (request, isDone) =>
            {
                // The last argument is the retry action that ParseRequest offers after a transport
                // or HTTP error. It restarts the whole upload from the top, including the network
                // check.
                ParseRequest(url, request, (a, b) =>
                {
                    // Logging sits inside the wrapper, so the response is printed only on paths
                    // where ParseRequest calls back. Nothing is printed when the body fails to
                    // parse or when a code is handled without a callback.
                    Debug.Log(url + "_______" + request.downloadHandler.text); //打印返回
                    CallBack?.Invoke(a, b);
                }, () => { RequestUploadFile(url, wwwForm, headers, CallBack); });
            });
        }

        /// <summary>
        /// JSON counterpart of RequestUploadFile, with the same offline dialog and retry loop. The
        /// body is a prepared JSON string, posted with the given headers.
        /// </summary>
        private void Request(string url, string jsonData, Dictionary<string, string> headers,
            Action<ResultBase, bool> CallBack)
        {
            if (CommFuns.ExamineNetwork() == 0) //0是无网络
            {
                ManagerMessage.Get().AffirmFrameView(ELanguageCode.e_Code7, "重连", "退出",
                    (ison) =>
                    {
                        if (ison)
                        {
                            Request(url, jsonData, headers, CallBack);
                        }
                        else
                        {
                            Application.Quit();
                        }
                    }, 10, false);
                return;
            }

            // The retry closure captures url, jsonData, headers and CallBack, so a retried post
            // sends exactly the same body. Any signature a caller computed before serialization is
            // reused as is.
            ZalrerenHTTPRequest.Instance.Post(url, jsonData, headers, (request) =>
            {
                ParseRequest(url, request, (a, b) =>
                {
                    Debug.Log(url + "_______" + jsonData + "_______" + request.downloadHandler.text); //打印返回
                    CallBack?.Invoke(a, b);
                }, () => { Request(url, jsonData, headers, CallBack); });
            });
        }

        /// <summary>
        /// Central response handler shared by both senders. The caller gets (result, true) for code
        /// 0, (result, false) for most error codes, and (null, false) for transport errors. Some
        /// codes and an unparseable body produce no callback at all. old_request is used only for
        /// the retry offered on transport or HTTP errors.
        /// </summary>
        private void ParseRequest(string url, UnityWebRequest request, Action<ResultBase, bool> CallBack,
            Action old_request)
        {
            // Both flags false means a response arrived without a transport error or error status,
            // so the body is expected to be the JSON envelope. Anything else goes to the error
            // branch at the end.
            if (request.isHttpError == false && request.isNetworkError == false)
            {
                ResultBase result = JsonHelper.ConvertClass<ResultBase>(request.downloadHandler.text);
                // A body that JsonHelper cannot turn into a ResultBase only shows a hint for 3
                // seconds and returns. The caller's callback never runs, so a caller waiting on it
                // gets no reply on this path.
                if (result == null)
                {
                    ManagerMessage.Get().HintInfoView(ELanguageCode.e_Code25, 3);
                    return;
                }

                // The cast does not validate the value; codes the enum lacks reach the default
                // case below.
                CodeType code = (CodeType)result.code;
                if (code == CodeType.SuccessCode) //0
                {
                    CallBack?.Invoke(result, true);
                    return;
                }

                // Every non-zero code reaches this line, so the server's own message is shown in
                // the hint view before any case runs. That includes codes that later invoke
                // nothing or open a second dialog. The URL is logged to the error log once the
                // view has opened.
                UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                {
                    HintInfoView.Instance.SetInit(result.message, 3.0F);
                    Debug.LogError(url);
                });

                // Apart from 4007, 4009, 4010 and 4102, every case, including default, forwards
                // the envelope with false. The caller can then read result.code and result.message
                // itself.
                switch (code)
                {
                    case CodeType.Code_4001: //[4001]缺少必要参数
                    {
                        CallBack?.Invoke(result, false);
                        break;
                    }

                    // For these two codes the switch does nothing further. The caller's callback
                    // is not invoked, and the hint shown above is the only reaction.
                    case CodeType.Code_4010: //[4010]token验证失败、无权限请求（这种情况需要跳转登录）
                    case CodeType.Code_4102: //[4102]请求过于频繁，请稍后再试，提示：请求过多，请稍后再试
                    {
                        break;
                    }

                    case CodeType.Code_4002: //[4002]无权保存图片
                    {
                        CallBack?.Invoke(result, false);
                        break;
                    }

                    case CodeType.Code_4003: //[4003]上传图片需要大于100KB
                    {
                        CallBack?.Invoke(result, false);
                        break;
                    }

                    case CodeType.Code_4004: //[4004]渲染室内图，不要少于2张图，多于6张图
                    {
                        CallBack?.Invoke(result, false);
                        break;
                    }

                    case CodeType.Code_4005: //[4005]请检查是否属于该用户的资源记录
                    {
                        CallBack?.Invoke(result, false);
                        break;
                    }

                    case CodeType.Code_4006: //[4006]免费试用未开始
                    {
                        CallBack?.Invoke(result, false);
                        break;
                    }

                    // Like 4010 and 4102, this code leaves the caller without a callback.
                    case CodeType.Code_4007: //[4007]缺少必要参数，重新步骤
                    {
                        break;
                    }

                    case CodeType.Code_4008: //[4008]免费试用已结束
                    {
                        CallBack?.Invoke(result, false);
                        break;
                    }

                    // 4009 is logged with the URL, then opens a confirmation frame whose action
                    // switches the app to the Login stage. The caller's callback is not invoked
                    // here.
                    case CodeType.Code_4009: //[4009]非法请求
                    {
                        Debug.Log(url + "-------------------------------------------4009");
                        ManagerMessage.Get().HintFrameView(ELanguageCode.e_Code213, () =>
                        {
                            StageMgr.Instance.ChangeStage(EStage.Login);
                        });
                        break;
                    }

                    case CodeType.Code_4011: //[4011]渲染任务数已满10个，提示：任务过多，请稍后创建任务
                    {
                        CallBack?.Invoke(result, false);
                        break;
                    }

                    case CodeType.Code_4012: //[4012]文字内容违规
                    {
                        CallBack?.Invoke(result, false);
                        break;
                    }

                    case CodeType.Code_4013: //[4013]图片上传失败
                    {
                        CallBack?.Invoke(result, false);
                        break;
                    }

                    case CodeType.Code_4014: //[4014]图片不符合内容规范
                    {
                        CallBack?.Invoke(result, false);
                        break;
                    }

                    case CodeType.Code_4015: //[4015]数据解析错误
                    {
                        CallBack?.Invoke(result, false);
                        break;
                    }

                    case CodeType.Code_4016: //[4016]扣费失败
                    {
                        CallBack?.Invoke(result, false);
                        break;
                    }

                    case CodeType.Code_4017: //[4017]数字人作品，积分不足
                    {
                        CallBack?.Invoke(result, false);
                        break;
                    }

                    case CodeType.Code_4018: //[4018]图生图作品，积分不足
                    {
                        CallBack?.Invoke(result, false);
                        break;
                    }

                    case CodeType.Code_4019: //[4019]文生图作品，积分不足
                    {
                        CallBack?.Invoke(result, false);
                        break;
                    }

                    case CodeType.Code_4020: //[4020]图生视频作品，积分不足
                    {
                        CallBack?.Invoke(result, false);
                        break;
                    }

                    case CodeType.Code_4021: //[4021]AI模特，积分不足
                    {
                        CallBack?.Invoke(result, false);
                        break;
                    }

                    case CodeType.Code_4022: //[4022]code_desc
                    {
                        CallBack?.Invoke(result, false);
                        break;
                    }

                    case CodeType.Code_4023: //[4023]AI-白天转夜晚，积分不足
                    {
                        CallBack?.Invoke(result, false);
                        break;
                    }

                    case CodeType.Code_4024: //[4024]出图模式，积分不足
                    {
                        CallBack?.Invoke(result, false);
                        break;
                    }

                    case CodeType.Code_4025: //[4025]渲染场景模式，积分不足
                    {
                        CallBack?.Invoke(result, false);
                        break;
                    }

                    case CodeType.Code_4026: //[4026]素材任一模式，积分不足
                    {
                        CallBack?.Invoke(result, false);
                        break;
                    }

                    case CodeType.Code_4027: //[4027]结构层次模式，积分不足
                    {
                        CallBack?.Invoke(result, false);
                        break;
                    }

                    case CodeType.Code_4028: //[4028]transform参数无效
                    {
                        CallBack?.Invoke(result, false);
                        break;
                    }

                    case CodeType.Code_5001: //[5001]此图不可编辑
                    {
                        CallBack?.Invoke(result, false);
                        break;
                    }

                    case CodeType.Code_5002: //[5002]此图片编辑任务已存在
                    {
                        CallBack?.Invoke(result, false);
                        break;
                    }

                    // Codes with no dedicated case, including integers outside the enum, still
                    // reach the caller as a failure with the envelope attached.
                    default:
                    {
                        CallBack?.Invoke(result, false);
                        break;
                    }
                }
            }
            else
            {
                // In Render run mode a transport or HTTP error is only logged. No dialog is shown
                // and no retry is offered; the caller still gets (null, false) below.
                if (App.Instance.runModel == ZalreRenRunMode.Render)
                {
                    Debug.LogError("http响应出现错误request.error =" + request.error);
                }
                else
                {
                    Debug.LogError("http响应出现错误request.error =" + request.error);
                    // The dialog text joins the localized message for e_Code87 with the request's
                    // error string. Choosing confirm runs old_request, which re-enters Request or
                    // RequestUploadFile from the top, including its network check.
                    ManagerMessage.Get().AffirmFrameView(ManagerMessage.Get().GetLanguageValueForID(ELanguageCode.e_Code87) + "错误信息:" + request.error, (isOK) =>
                    {
                        if (isOK)
                        {
                            old_request?.Invoke();
                        }
                    }, 10, false);
                }

                // This runs right after the dialog is opened, not after the user answers it. A
                // caller that receives (null, false) here may therefore receive another callback
                // later, if the user retries and the repeated request completes.
                CallBack?.Invoke(null, false);
            }
        }


        /// <summary>
        /// Minimal IMultipartFormSection carrying a named byte payload. The constructor sets only
        /// the name and data, so fileName and contentType stay empty strings unless the public
        /// fields are assigned afterwards.
        /// </summary>
        public class MultipartFormRenderVerifySection : IMultipartFormSection
        {
            public byte[] _sectionData;
            public string _sectionName = "";
            public string _fileName = "";
            public string _contentType = "";

            public MultipartFormRenderVerifySection(string _sectionName, byte[] _sectionData)
            {
                this._sectionName = _sectionName;
                this._sectionData = _sectionData;
            }

            public string sectionName
            {
                get { return _sectionName; }
            }

            public byte[] sectionData
            {
                get { return _sectionData; }
            }

            public string fileName
            {
                get { return _fileName; }
            }

            public string contentType
            {
                get { return _contentType; }
            }
        }

        /// <summary>
        /// Appends verification fields to the form in place. phone and sign are added only when
        /// APIConfigNew returns a non-empty signature for the phone and the fixed action "upload";
        /// action is added every time. With an empty signature, for example, the form gains just
        /// one section, "action". Calling it twice on the same list appends the fields twice.
        /// </summary>
        private void AddFormSectionVerify(ref List<IMultipartFormSection> form)
        {
            string phone = APIConfigNew.GetAIPhone();
            string action = "upload";
            string sige = APIConfigNew.GetAISige(phone, action);
            byte[] data = null;

            // The phone field is gated on the signature, not on the phone itself, so phone and
            // sign are either both sent or both absent.
            if (string.IsNullOrEmpty(sige) == false)
            {
                data = System.Text.Encoding.UTF8.GetBytes(phone);
                form.Add(new MultipartFormRenderVerifySection("phone", data));
            }

            data = null;
            // action is a non-empty literal, so this check always passes.
            if (string.IsNullOrEmpty(action) == false)
            {
                data = System.Text.Encoding.UTF8.GetBytes(action);
                form.Add(new MultipartFormRenderVerifySection("action", data));
            }

            data = null;
            if (string.IsNullOrEmpty(sige) == false)
            {
                data = System.Text.Encoding.UTF8.GetBytes(sige);
                form.Add(new MultipartFormRenderVerifySection("sign", data));
            }
        }

        /// <summary>
        /// 通用文件上传
        /// </summary>
        /// <param name="wwwForm"></param>
        /// <param name="CallBack"></param>
        public void RequestCommonUploadFile(
            List<IMultipartFormSection> wwwForm,
            Action<UploadResultBase, bool> CallBack)
        {
            // A null form is rejected before any network check or verification fields, and the
            // caller gets (null, false) at once.
            if (wwwForm == null)
            {
                CallBack?.Invoke(null, false);
                return;
            }

            // Verification fields are part of the multipart body, so they are added before
            // sending. The caller's list is modified and keeps these sections afterwards.
            AddFormSectionVerify(ref wwwForm);
            // Uses the class's empty header dictionary, rather than the AI upload headers that
            // RequestAIUploadFile sends.
            RequestUploadFile("https://v2.api.render-service.example/render.php", wwwForm, headers, (rerult, b) =>
            {
                if (b && rerult != null)
                {
                    // data is the envelope's loosely typed payload; ObjectToClass reshapes it into
                    // UploadResultBase.
                    UploadResultBase a = JsonHelper.ObjectToClass<UploadResultBase>(rerult.data);
                    CallBack?.Invoke(a, b);
                }
                else
                {
                    // On failure, a frame with e_Code25 is shown on top of whatever ParseRequest
                    // already displayed, then the caller gets (null, false). This branch runs only
                    // when ParseRequest calls back, so codes or bodies that produce no callback
                    // never reach it.
                    ManagerMessage.Get().HintFrameView(ELanguageCode.e_Code25);
                    CallBack?.Invoke(null, false);
                }
            });
        }

        /// <summary>
        /// 通用文件上传
        /// </summary>
        /// <param name="wwwForm"></param>
        /// <param name="sha256"></param>
        /// <param name="CallBack"></param>
        public void RequestAIUploadFile(
            List<IMultipartFormSection> wwwForm,
            string sha256,
            Action<UploadResultBase, bool> CallBack)
        {
            if (wwwForm == null)
            {
                CallBack?.Invoke(null, false);
                return;
            }

            AddFormSectionVerify(ref wwwForm);
            // Same flow as RequestCommonUploadFile except for the endpoint and the headers, which
            // APIConfigNew builds from the sha256 argument.
            RequestUploadFile(APIConfigNew.API_AIUpload, wwwForm, APIConfigNew.GetAIUploadHeads(sha256), (rerult, b) =>
            {
                if (b && rerult != null)
                {
                    UploadResultBase a = JsonHelper.ObjectToClass<UploadResultBase>(rerult.data);
                    CallBack?.Invoke(a, b);
                }
                else
                {
                    ManagerMessage.Get().HintFrameView(ELanguageCode.e_Code25);
                    CallBack?.Invoke(null, false);
                }
            });
        }

        /// <summary>
        /// 获取链接下载--通用
        /// </summary>
        /// <param name="request_data"></param>
        /// <param name="CallBack"></param>
        public void RequestCommonGetFileURL(
            RequestCommonGetFileURLC request_data,
            Action<string, bool> CallBack)
        {
            if (request_data == null)
            {
                CallBack?.Invoke(null, false);
                return;
            }

            string Body = JsonHelper.ConvertJson<RequestCommonGetFileURLC>(request_data);

            Request(APIConfigNew.API_CommonGetFileURL, Body, APIConfigNew.GetAIRequestHeads(), (rerult, b) =>
            {
                if (b && rerult != null)
                {
                    // The payload is taken with an as-cast rather than converted. If data is not
                    // already a string, the caller receives null together with true.
                    string Return = rerult.data as string;
                    CallBack?.Invoke(Return, b);
                }
                else
                {
                    // ParseRequest calls back with true only after checking the envelope is
                    // non-null. Here b is therefore false in practice, and this passes (null,
                    // false); the same holds for every else branch below.
                    CallBack?.Invoke(null, b);
                }
            });
        }

        /// <summary>
        /// 图片任务列表--AI
        /// </summary>
        /// <param name="request_data"></param>
        /// <param name="CallBack"></param>
        public void RequestAIImageList(
            RequestAIImageListC request_data,
            Action<List<ResultAIImageResultC>, ResultPage, bool> CallBack)
        {
            if (request_data == null)
            {
                CallBack?.Invoke(null, null, false);
                return;
            }
            // InitSige must run before ConvertJson so that the signature it sets, built with the
            // action string "task", is part of the serialized body. A retry in Request reuses this
            // body unchanged.
            request_data.InitSige("task");

            string Body = JsonHelper.ConvertJson<RequestAIImageListC>(request_data);

            // This list call posts to the same fixed endpoint as RequestCommonUploadFile, not to
            // an APIConfigNew constant, and sends the AI request headers.
            Request("https://v2.api.render-service.example/render.php", Body, APIConfigNew.GetAIRequestHeads(), (rerult, b) =>
            {
                if (b && rerult != null)
                {
                    // The item list comes from data and the paging from pageinfo. Each is
                    // converted on its own into the types the callback expects.
                    List<ResultAIImageResultC> Return =
                        JsonHelper.ObjectToClass<List<ResultAIImageResultC>>(rerult.data);
                    ResultPage Pageinfo = JsonHelper.ObjectToClass<ResultPage>(rerult.pageinfo);
                    CallBack?.Invoke(Return, Pageinfo, b);
                }
                else
                {
                    CallBack?.Invoke(null, null, b);
                }
            });
        }

        /// <summary>
        /// 图片任务列表--会话AI
        /// </summary>
        /// <param name="request_data"></param>
        /// <param name="CallBack"></param>
        public void RequestAIImageTaskBySession(
            RequestAIImageTaskBySessionC request_data,
            Action<List<ResultAIImageResultC>, ResultPage, bool> CallBack)
        {
            if (request_data == null)
            {
                CallBack?.Invoke(null, null, false);
                return;
            }

            // Same flow as RequestAIImageList, except that the signature is built with
            // "sessionTask" before the body is serialized.
            request_data.InitSige("sessionTask");

            string Body = JsonHelper.ConvertJson<RequestAIImageTaskBySessionC>(request_data);

            Request("https://v2.api.render-service.example/render.php", Body, APIConfigNew.GetAIRequestHeads(), (rerult, b) =>
            {
                if (b && rerult != null)
                {
                    List<ResultAIImageResultC> Return =
                        JsonHelper.ObjectToClass<List<ResultAIImageResultC>>(rerult.data);
                    ResultPage Pageinfo = JsonHelper.ObjectToClass<ResultPage>(rerult.pageinfo);
                    CallBack?.Invoke(Return, Pageinfo, b);
                }
                else
                {
                    CallBack?.Invoke(null, null, b);
                }
            });
        }

        /// <summary>
        /// 积分消耗--AI
        /// </summary>
        /// <param name="request_data"></param>
        /// <param name="CallBack"></param>
        public void RequestAIPrice(
            RequestAIPriceC request_data,
            Action<ResultAIPriceC, bool> CallBack)
        {
            if (request_data == null)
            {
                CallBack?.Invoke(null, false);
                return;
            }

            string Body = JsonHelper.ConvertJson<RequestAIPriceC>(request_data);

            // Typical shape used by most methods below: serialize, post with
            // APIConfigNew.GetAIRequestHeads(), and on success convert data into one result type.
            Request(APIConfigNew.API_AIPrice, Body, APIConfigNew.GetAIRequestHeads(), (rerult, b) =>
            {
                if (b && rerult != null)
                {
                    ResultAIPriceC Return = JsonHelper.ObjectToClass<ResultAIPriceC>(rerult.data);
                    CallBack?.Invoke(Return, b);
                }
                else
                {
                    CallBack?.Invoke(null, b);
                }
            });
        }

        /// <summary>
        /// AI关键词推荐
        /// </summary>
        /// <param name="request_data"></param>
        /// <param name="CallBack"></param>
        public void RequestAIImagePrompt(
            RequestAIImagePromptC request_data,
            Action<List<ResultAIImagePromptC>, bool> CallBack)
        {
            if (request_data == null)
            {
                CallBack?.Invoke(null, false);
                return;
            }

            string Body = JsonHelper.ConvertJson<RequestAIImagePromptC>(request_data);

            Request(APIConfigNew.API_AIImagePrompt, Body, APIConfigNew.GetAIRequestHeads(), (rerult, b) =>
            {
                if (b && rerult != null)
                {
                    List<ResultAIImagePromptC> Return =
                        JsonHelper.ObjectToClass<List<ResultAIImagePromptC>>(rerult.data);
                    CallBack?.Invoke(Return, b);
                }
                else
                {
                    CallBack?.Invoke(null, b);
                }
            });
        }

        /// <summary>
        /// AI图片创建
        /// </summary>
        /// <param name="request_data"></param>
        /// <param name="CallBack"></param>
        public void RequestAIImageCreate(
            RequestAIImageCreateC request_data,
            Action<ResultAIImageResultC, bool> CallBack)
        {
            if (request_data == null)
            {
                CallBack?.Invoke(null, false);
                return;
            }

            string Body = JsonHelper.ConvertJson<RequestAIImageCreateC>(request_data);

            Request(APIConfigNew.API_AIImageCreate, Body, APIConfigNew.GetAIRequestHeads(), (rerult, b) =>
            {
                if (b && rerult != null)
                {
                    ResultAIImageResultC Return = JsonHelper.ObjectToClass<ResultAIImageResultC>(rerult.data);
                    // The caller hears back only after RefreshAgentUserinfo finishes, so code in
                    // the callback sees refreshed user info. The refresh's own isOK is ignored,
                    // and the caller still gets the creation's success flag.
                    APIRequest.Instance.RefreshAgentUserinfo((isOK) => { CallBack?.Invoke(Return, b); });
                }
                else
                {
                    CallBack?.Invoke(null, b);
                }
            });
        }

        /// <summary>
        /// AI图片结果
        /// </summary>
        /// <param name="request_data"></param>
        /// <param name="CallBack"></param>
        public void RequestAIImageResult(
            RequestAIImageResultC request_data,
            Action<ResultAIImageResultC, bool> CallBack)
        {
            if (request_data == null)
            {
                CallBack?.Invoke(null, false);
                return;
            }

            // Converted into the same ResultAIImageResultC type that RequestAIImageCreate returns.
            string Body = JsonHelper.ConvertJson<RequestAIImageResultC>(request_data);

            Request(APIConfigNew.API_AIImageResult, Body, APIConfigNew.GetAIRequestHeads(), (rerult, b) =>
            {
                if (b && rerult != null)
                {
                    ResultAIImageResultC Return = JsonHelper.ObjectToClass<ResultAIImageResultC>(rerult.data);
                    CallBack?.Invoke(Return, b);
                }
                else
                {
                    CallBack?.Invoke(null, b);
                }
            });
        }

        /// <summary>
        /// 会话列表-AI图片
        /// </summary>
        /// <param name="request_data"></param>
        /// <param name="CallBack"></param>
        public void RequestAIImageSessionList(
            RequestAIImageSessionListC request_data,
            Action<List<ResultAISessionItem>, ResultPage, bool> CallBack)
        {
            if (request_data == null)
            {
                CallBack?.Invoke(null, null, false);
                return;
            }

            // Image, video and model session lists share the request type, the result type and the
            // paging handling; only the endpoint constant differs.
            string Body = JsonHelper.ConvertJson<RequestAIImageSessionListC>(request_data);

            Request(APIConfigNew.API_AIImageSessionList, Body, APIConfigNew.GetAIRequestHeads(), (rerult, b) =>
            {
                if (b && rerult != null)
                {
                    List<ResultAISessionItem> Return =
                        JsonHelper.ObjectToClass<List<ResultAISessionItem>>(rerult.data);
                    ResultPage Pageinfo = JsonHelper.ObjectToClass<ResultPage>(rerult.pageinfo);
                    CallBack?.Invoke(Return, Pageinfo, b);
                }
                else
                {
                    CallBack?.Invoke(null, null, b);
                }
            });
        }

        /// <summary>
        /// 删除记录--AI图片
        /// </summary>
        /// <param name="request_data"></param>
        /// <param name="CallBack"></param>
        public void RequestAIImageDelete(
            RequestAIImageDeleteC request_data,
            Action<bool> CallBack)
        {
            if (request_data == null)
            {
                CallBack?.Invoke(false);
                return;
            }

            string Body = JsonHelper.ConvertJson<RequestAIImageDeleteC>(request_data);

            // Only the success flag is forwarded; any payload in the envelope is dropped.
            Request(APIConfigNew.API_AIImageDelete, Body, APIConfigNew.GetAIRequestHeads(), (rerult, b) => { CallBack?.Invoke(b); });
        }

        /// <summary>
        /// AI视频关键词推荐
        /// </summary>
        /// <param name="request_data"></param>
        /// <param name="CallBack"></param>
        public void RequestAIVideoPrompt(
            RequestAIImagePromptC request_data,
            Action<List<ResultAIImagePromptC>, bool> CallBack)
        {
            if (request_data == null)
            {
                CallBack?.Invoke(null, false);
                return;
            }

            // Video prompts reuse the image prompt request and result types; only the endpoint
            // differs.
            string Body = JsonHelper.ConvertJson<RequestAIImagePromptC>(request_data);

            Request(APIConfigNew.API_AIVideoPrompt, Body, APIConfigNew.GetAIRequestHeads(), (rerult, b) =>
            {
                if (b && rerult != null)
                {
                    List<ResultAIImagePromptC> Return =
                        JsonHelper.ObjectToClass<List<ResultAIImagePromptC>>(rerult.data);
                    CallBack?.Invoke(Return, b);
                }
                else
                {
                    CallBack?.Invoke(null, b);
                }
            });
        }

        /// <summary>
        /// AI视频创建
        /// </summary>
        /// <param name="request_data"></param>
        /// <param name="CallBack"></param>
        public void RequestAIVideoCreate(
            RequestAIVideoCreateC request_data,
            Action<ResultAIVideoCreateC, bool> CallBack)
        {
            if (request_data == null)
            {
                CallBack?.Invoke(null, false);
                return;
            }

            string Body = JsonHelper.ConvertJson<RequestAIVideoCreateC>(request_data);

            Request(APIConfigNew.API_AIVideoCreate, Body, APIConfigNew.GetAIRequestHeads(), (rerult, b) =>
            {
                if (b && rerult != null)
                {
                    ResultAIVideoCreateC Return = JsonHelper.ObjectToClass<ResultAIVideoCreateC>(rerult.data);
                    // As with image creation, the callback waits for the user-info refresh and
                    // ignores its outcome.
                    APIRequest.Instance.RefreshAgentUserinfo((isOK) => { CallBack?.Invoke(Return, b); });
                }
                else
                {
                    CallBack?.Invoke(null, b);
                }
            });
        }

        /// <summary>
        /// AI视频结果
        /// </summary>
        /// <param name="request_data"></param>
        /// <param name="CallBack"></param>
        public void RequestAIVideoResult(
            RequestAIImageResultC request_data,
            Action<ResultAIImageResultC, bool> CallBack)
        {
            if (request_data == null)
            {
                CallBack?.Invoke(null, false);
                return;
            }

            // Video results are read into the image result type, as in RequestAIImageResult.
            string Body = JsonHelper.ConvertJson<RequestAIImageResultC>(request_data);

            Request(APIConfigNew.API_AIVideoResult, Body, APIConfigNew.GetAIRequestHeads(), (rerult, b) =>
            {
                if (b && rerult != null)
                {
                    ResultAIImageResultC Return = JsonHelper.ObjectToClass<ResultAIImageResultC>(rerult.data);
                    CallBack?.Invoke(Return, b);
                }
                else
                {
                    CallBack?.Invoke(null, b);
                }
            });
        }

        /// <summary>
        /// 会话列表-AI视频
        /// </summary>
        /// <param name="request_data"></param>
        /// <param name="CallBack"></param>
        public void RequestAIVideoSessionList(
            RequestAIImageSessionListC request_data,
            Action<List<ResultAISessionItem>, ResultPage, bool> CallBack)
        {
            if (request_data == null)
            {
                CallBack?.Invoke(null, null, false);
                return;
            }

            string Body = JsonHelper.ConvertJson<RequestAIImageSessionListC>(request_data);

            Request(APIConfigNew.API_AIVideoSessionList, Body, APIConfigNew.GetAIRequestHeads(), (rerult, b) =>
            {
                if (b && rerult != null)
                {
                    List<ResultAISessionItem> Return =
                        JsonHelper.ObjectToClass<List<ResultAISessionItem>>(rerult.data);
                    ResultPage Pageinfo = JsonHelper.ObjectToClass<ResultPage>(rerult.pageinfo);
                    CallBack?.Invoke(Return, Pageinfo, b);
                }
                else
                {
                    CallBack?.Invoke(null, null, b);
                }
            });
        }

        /// <summary>
        /// 删除记录--AI视频
        /// </summary>
        /// <param name="request_data"></param>
        /// <param name="CallBack"></param>
        public void RequestAIVideoDelete(
            RequestAIImageDeleteC request_data,
            Action<bool> CallBack)
        {
            if (request_data == null)
            {
                CallBack?.Invoke(false);
                return;
            }

            string Body = JsonHelper.ConvertJson<RequestAIImageDeleteC>(request_data);

            // Same as RequestAIImageDelete with the video endpoint; only the flag reaches the
            // caller.
            Request(APIConfigNew.API_AIVideoDelete, Body, APIConfigNew.GetAIRequestHeads(), (rerult, b) => { CallBack?.Invoke(b); });
        }

        /// <summary>
        /// AI模特创建
        /// </summary>
        /// <param name="request_data"></param>
        /// <param name="CallBack"></param>
        public void RequestAIModelCreate(
            RequestAIModelCreateC request_data,
            Action<ResultAIVideoCreateC, bool> CallBack)
        {
            if (request_data == null)
            {
                CallBack?.Invoke(null, false);
                return;
            }

            // Model creation reuses the video creation result type, and like the other create
            // calls it refreshes user info before answering.
            string Body = JsonHelper.ConvertJson<RequestAIModelCreateC>(request_data);

            Request(APIConfigNew.API_AIModelCreate, Body, APIConfigNew.GetAIRequestHeads(), (rerult, b) =>
            {
                if (b && rerult != null)
                {
                    ResultAIVideoCreateC Return = JsonHelper.ObjectToClass<ResultAIVideoCreateC>(rerult.data);
                    APIRequest.Instance.RefreshAgentUserinfo((isOK) => { CallBack?.Invoke(Return, b); });
                }
                else
                {
                    CallBack?.Invoke(null, b);
                }
            });
        }

        /// <summary>
        /// AI模特结果
        /// </summary>
        /// <param name="request_data"></param>
        /// <param name="CallBack"></param>
        public void RequestAIModelResult(
            RequestAIImageResultC request_data,
            Action<ResultAIImageResultC, bool> CallBack)
        {
            if (request_data == null)
            {
                CallBack?.Invoke(null, false);
                return;
            }

            // Model results use the shared image result request and result types.
            string Body = JsonHelper.ConvertJson<RequestAIImageResultC>(request_data);

            Request(APIConfigNew.API_AIModelResult, Body, APIConfigNew.GetAIRequestHeads(), (rerult, b) =>
            {
                if (b && rerult != null)
                {
                    ResultAIImageResultC Return = JsonHelper.ObjectToClass<ResultAIImageResultC>(rerult.data);
                    CallBack?.Invoke(Return, b);
                }
                else
                {
                    CallBack?.Invoke(null, b);
                }
            });
        }

        /// <summary>
        /// 会话列表-AI模特
        /// </summary>
        /// <param name="request_data"></param>
        /// <param name="CallBack"></param>
        public void RequestAIModelSessionList(
            RequestAIImageSessionListC request_data,
            Action<List<ResultAISessionItem>, ResultPage, bool> CallBack)
        {
            if (request_data == null)
            {
                CallBack?.Invoke(null, null, false);
                return;
            }

            string Body = JsonHelper.ConvertJson<RequestAIImageSessionListC>(request_data);

            // Same session-list handling as the image and video variants, posted to the model
            // endpoint.
            Request(APIConfigNew.API_AIModelSessionList, Body, APIConfigNew.GetAIRequestHeads(), (rerult, b) =>
            {
                if (b && rerult != null)
                {
                    List<ResultAISessionItem> Return =
                        JsonHelper.ObjectToClass<List<ResultAISessionItem>>(rerult.data);
                    ResultPage Pageinfo = JsonHelper.ObjectToClass<ResultPage>(rerult.pageinfo);
                    CallBack?.Invoke(Return, Pageinfo, b);
                }
                else
                {
                    CallBack?.Invoke(null, null, b);
                }
            });
        }


        /// <summary>
        /// 删除记录--AI模特
        /// </summary>
        /// <param name="request_data"></param>
        /// <param name="CallBack"></param>
        public void RequestAIModelDelete(
            RequestAIImageDeleteC request_data,
            Action<bool> CallBack)
        {
            if (request_data == null)
            {
                CallBack?.Invoke(false);
                return;
            }

            string Body = JsonHelper.ConvertJson<RequestAIImageDeleteC>(request_data);

            // Only the success flag is forwarded, as in the other delete calls.
            Request(APIConfigNew.API_AIModelDelete, Body, APIConfigNew.GetAIRequestHeads(), (rerult, b) => { CallBack?.Invoke(b); });
        }

        /// <summary>
        /// 列表-全景
        /// </summary>
        /// <param name="request_data"></param>
        /// <param name="CallBack"></param>
        public void RequestRenderList(
            RequestRenderListC request_data,
            Action<List<ResultRenderSingleC>, ResultPage, bool> CallBack)
        {
            if (request_data == null)
            {
                CallBack?.Invoke(null, null, false);
                return;
            }

            // Panorama list. Items convert to ResultRenderSingleC and paging to ResultPage,
            // following the same pattern as the AI lists.
            string Body = JsonHelper.ConvertJson<RequestRenderListC>(request_data);

            Request(APIConfigNew.API_AIPanoramicList, Body, APIConfigNew.GetAIRequestHeads(),
                (rerult, b) =>
                {
                    if (b && rerult != null)
                    {
                        List<ResultRenderSingleC> Return =
                            JsonHelper.ObjectToClass<List<ResultRenderSingleC>>(rerult.data);
                        ResultPage Pageinfo = JsonHelper.ObjectToClass<ResultPage>(rerult.pageinfo);
                        CallBack?.Invoke(Return, Pageinfo, b);
                    }
                    else
                    {
                        CallBack?.Invoke(null, null, b);
                    }
                });
        }

        /// <summary>
        /// 详情-全景
        /// </summary>
        /// <param name="request_data"></param>
        /// <param name="CallBack"></param>
        public void RequestRenderDetail(
            RequestRenderDetailC request_data,
            Action<ResultRenderSingleC, bool> CallBack)
        {
            if (request_data == null)
            {
                CallBack?.Invoke(null, false);
                return;
            }

            // A single panorama record is read from data into the same type the list uses for its
            // items.
            string Body = JsonHelper.ConvertJson<RequestRenderDetailC>(request_data);

            Request(APIConfigNew.API_AIPanoramicDetail, Body, APIConfigNew.GetAIRequestHeads(), (rerult, b) =>
            {
                if (b && rerult != null)
                {
                    ResultRenderSingleC Return = JsonHelper.ObjectToClass<ResultRenderSingleC>(rerult.data);
                    CallBack?.Invoke(Return, b);
                }
                else
                {
                    CallBack?.Invoke(null, b);
                }
            });
        }

        /// <summary>
        /// 创建-全景
        /// </summary>
        /// <param name="request_data"></param>
        /// <param name="CallBack"></param>
        public void RequestRenderCreate(
            RequestRenderCreateC request_data,
            Action<bool> CallBack)
        {
            if (request_data == null)
            {
                CallBack?.Invoke(false);
                return;
            }
            // render_mode is overwritten with 2 on the caller's own object before serialization.
            // Whatever the caller set is replaced, and the object still holds 2 after the call.
            request_data.render_mode = 2;

            string Body = JsonHelper.ConvertJson<RequestRenderCreateC>(request_data);

            Request(APIConfigNew.API_AIPanoramicCreate, Body, APIConfigNew.GetAIRequestHeads(), (rerult, b) =>
            {
                // Success is tested on b alone, which ParseRequest only sets with a non-null
                // envelope. The callback receives just the flag, after the user-info refresh
                // completes.
                if (b)
                {
                    ResultAIImageResultC Return =
                        JsonHelper.ObjectToClass<ResultAIImageResultC>(rerult.data);
                    APIRequest.Instance.RefreshAgentUserinfo((isOK) => { CallBack?.Invoke(b); });
                }
                else
                {
                    CallBack?.Invoke(b);
                }
            });
        }

        /// <summary>
        /// 编辑-全景
        /// </summary>
        /// <param name="request_data"></param>
        /// <param name="CallBack"></param>
        public void RequestRenderEdit(
            RequestRenderEditC request_data,
            Action<bool> CallBack)
        {
            if (request_data == null)
            {
                CallBack?.Invoke(false);
                return;
            }

            string Body = JsonHelper.ConvertJson<RequestRenderEditC>(request_data);

            // Edit forwards only the success flag; there is no refresh or conversion.
            Request(APIConfigNew.API_AIPanoramicEdit, Body, APIConfigNew.GetAIRequestHeads(), (rerult, b) => { CallBack?.Invoke(b); });
        }

        /// <summary>
        /// 删除-全景
        /// </summary>
        /// <param name="request_data"></param>
        /// <param name="CallBack"></param>
        public void RequestRenderDelete(
            RequestRenderDeleteC request_data,
            Action<bool> CallBack)
        {
            if (request_data == null)
            {
                CallBack?.Invoke(false);
                return;
            }

            string Body = JsonHelper.ConvertJson<RequestRenderDeleteC>(request_data);

            // Only the success flag is forwarded.
            Request(APIConfigNew.API_AIPanoramicDelete, Body, APIConfigNew.GetAIRequestHeads(), (rerult, b) => { CallBack?.Invoke(b); });
        }

        /// <summary>
        /// 积分-套餐信息
        /// </summary>
        /// <param name="upload_data"></param>
        /// <param name="CallBack"></param>
        public void RequestPowerPlan(
            object upload_data,
            Action<List<ResultPowerPlan>, bool> CallBack)
        {
            if (upload_data == null)
            {
                CallBack?.Invoke(null, false);
                return;
            }

            // The power calls take any object as the body and serialize it with
            // ConvertJson<object>. A null body is still rejected above, so a caller with nothing
            // to send must pass some non-null object.
            string Body = JsonHelper.ConvertJson<object>(upload_data);

            Request(APIConfigNew.API_PowerPlan, Body, APIConfigNew.GetAIRequestHeads(), (rerult, b) =>
            {
                if (b && rerult != null)
                {
                    List<ResultPowerPlan> Return = JsonHelper.ObjectToClass<List<ResultPowerPlan>>(rerult.data);
                    CallBack?.Invoke(Return, b);
                }
                else
                {
                    CallBack?.Invoke(null, b);
                }
            });
        }

        /// <summary>
        /// 积分-用量信息
        /// </summary>
        /// <param name="upload_data"></param>
        /// <param name="CallBack"></param>
        public void RequestPowerRemain(
            object upload_data,
            Action<ResultPowerRemain, bool> CallBack)
        {
            if (upload_data == null)
            {
                CallBack?.Invoke(null, false);
                return;
            }

            string Body = JsonHelper.ConvertJson<object>(upload_data);

            // Same generic-body flow as RequestPowerPlan, with data converted into a single
            // ResultPowerRemain.
            Request(APIConfigNew.API_PowerRemain, Body, APIConfigNew.GetAIRequestHeads(), (rerult, b) =>
            {
                if (b && rerult != null)
                {
                    ResultPowerRemain Return = JsonHelper.ObjectToClass<ResultPowerRemain>(rerult.data);
                    CallBack?.Invoke(Return, b);
                }
                else
                {
                    CallBack?.Invoke(null, b);
                }
            });
        }

        /// <summary>
        /// 积分-购买下单
        /// </summary>
        /// <param name="upload_data"></param>
        /// <param name="CallBack"></param>
        public void RequestPowerPay(
            object upload_data,
            Action<ResultPowerPay, bool> CallBack)
        {
            if (upload_data == null)
            {
                CallBack?.Invoke(null, false);
                return;
            }

            string Body = JsonHelper.ConvertJson<object>(upload_data);

            // Same generic-body flow; the order details come back as ResultPowerPay converted from
            // data.
            Request(APIConfigNew.API_PowerPay, Body, APIConfigNew.GetAIRequestHeads(), (rerult, b) =>
            {
                if (b && rerult != null)
                {
                    ResultPowerPay Return = JsonHelper.ObjectToClass<ResultPowerPay>(rerult.data);
                    CallBack?.Invoke(Return, b);
                }
                else
                {
                    CallBack?.Invoke(null, b);
                }
            });
        }

        /// <summary>
        /// 积分-订单状态
        /// </summary>
        /// <param name="upload_data"></param>
        /// <param name="CallBack"></param>
        public void RequestPowerOrderStatus(
            object upload_data,
            Action<ResultPowerOrderStatus, bool> CallBack)
        {
            if (upload_data == null)
            {
                CallBack?.Invoke(null, false);
                return;
            }

            string Body = JsonHelper.ConvertJson<object>(upload_data);

            // Same generic-body flow; the converted status decides below whether user info is
            // refreshed.
            Request(APIConfigNew.API_PowerOrderStatus, Body, APIConfigNew.GetAIRequestHeads(), (rerult, b) =>
            {
                if (b && rerult != null)
                {
                    ResultPowerOrderStatus Return = JsonHelper.ObjectToClass<ResultPowerOrderStatus>(rerult.data);
                    // A pay_status of 0 or 2 answers the caller directly without a refresh. Any
                    // other value first starts RefreshAgentUserinfo.
                    if (Return.pay_status == 0 || Return.pay_status == 2)
                    {
                        CallBack?.Invoke(Return, b);
                    }
                    else
                    {
                        APIRequest.Instance.RefreshAgentUserinfo((isOK) => { CallBack?.Invoke(Return, b); });
                        CallBack?.Invoke(Return, b);
                    }
                }
                else
                {
                    CallBack?.Invoke(null, b);
                }
            });
        }

        /// <summary>
        /// 积分-次卡基础列表
        /// </summary>
        /// <param name="upload_data"></param>
        /// <param name="CallBack"></param>
        public void RequestPowerCard(
            object upload_data,
            Action<List<ResultPowerCard>, bool> CallBack)
        {
            if (upload_data == null)
            {
                CallBack?.Invoke(null, false);
                return;
            }

            string Body = JsonHelper.ConvertJson<object>(upload_data);

            // Same generic-body flow, with data converted into a list of ResultPowerCard.
            Request(APIConfigNew.API_PowerCard, Body, APIConfigNew.GetAIRequestHeads(), (rerult, b) =>
            {
                if (b && rerult != null)
                {
                    List<ResultPowerCard> Return = JsonHelper.ObjectToClass<List<ResultPowerCard>>(rerult.data);
                    CallBack?.Invoke(Return, b);
                }
                else
                {
                    CallBack?.Invoke(null, b);
                }
            });
        }
    }
}
