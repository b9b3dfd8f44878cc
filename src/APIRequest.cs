/*
 * Wraps the app's JSON-over-HTTP API in one MonoBehaviour singleton. Each public method serializes
 * its request object, passes it to ApiRequest (or to FileUpload for multipart uploads), and turns
 * the RequestBase envelope into typed results for a callback. ApiRequest is the shared gate: it
 * checks connectivity, sends a POST carrying the shared headers dictionary, and reacts to special
 * response codes. Depending on the code it logs in again, adopts a new Token header or opens
 * dialogs, and re-issues the same call by recursion where it can. Awake must run before Instance
 * is used, and Init must run once the stored user config holds a token.
 */
using BelraDor;
using ZalreRen;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Networking;
using System;
using System.Linq;
using Config;
using CommFun;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Endpoint callbacks here are reached only through ApiRequest's default branch, after code 0 or
/// any unlisted code. The special-code and error branches retry, show dialogs or stop instead, so a
/// caller may get no callback at all for a given call.
/// </summary>
public class APIRequest : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake. If several components exist, the one whose Awake ran last is what every
    /// static caller reaches. SetLayoutSetting also goes through Instance rather than this.
    /// </summary>
    public static APIRequest Instance;
    /// <summary>The API host the literal request URLs of this class name.</summary>
    public string Url => "http://v2.api.service.example";

    public void Awake()
    {
        // Nothing guards against a second instance; it simply replaces the stored reference.
        Instance = this;
    }

    /// <summary>
    /// Copies the stored token into the shared headers. UserLogin calls this again after a
    /// successful login, so the session client and the HTTP headers end up with the same token. A
    /// null or empty token leaves headers unchanged, so any earlier Token entry stays in use.
    /// </summary>
    public void Init()
    {
        Debug.Log("设置 APIConfig.Token");
        // Reads ConfigDataManger.Instance.userConfig, so ConfigDataManger and its user config must
        // already be loaded when Init is called.
        SetHeader("Token", ConfigDataManger.Instance.userConfig.token);
    }

    /// <summary>
    /// Header set handed to every Post and UpLoadByPut call made by this instance. Because all
    /// requests share it, a Token changed by one response is carried by every later request,
    /// including the retries issued inside ApiRequest and FileUpload.
    /// </summary>
    Dictionary<string, string> headers = new Dictionary<string, string>();

    /// <summary>
    /// 设置常规请求头
    /// </summary>
    void SetHeader(string key, string Value)
    {
        // 尝试设置存在请求头 Token
        if (key == "Token" && !string.IsNullOrEmpty(Value))
        {
            // SetHeader stores only the "Token" key with a non-empty value; any other key or an
            // empty value is ignored without notice, so it cannot add general headers. The first
            // call adds the entry and returns; later calls overwrite it, so the dictionary holds
            // at most one Token.
            if (!headers.ContainsKey(key))
            {
                headers.Add(key, Value);
                return;
            }

            headers[key] = Value;
        }
    }

    /// <summary>
    /// Sends jsonData as a POST to url and dispatches on the outcome. If offline, it shows a
    /// reconnect-or-quit dialog. A transport error is dropped, triggers a render restart, or offers
    /// a retry dialog. An unparsable body gets a hint, and any other response is switched on its
    /// code. actionResult receives the raw response text rather than the parsed envelope, which is
    /// why every caller parses it again.
    /// </summary>
    void ApiRequest(string url, string jsonData, Action<string> actionResult, string viewName = null)
    {
        // When ExamineNetwork returns 0, nothing is sent. Confirming the dialog calls ApiRequest
        // again with identical arguments, which checks the network again; the other choice ends
        // the application. The user can go round this loop any number of times.
        if (CommFuns.ExamineNetwork() == 0)
        {
            UIMgr.Instance.Open("AffirmFrameView", false, (obj) =>
            {
                AffirmFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("7"), "重连", "退出", (ison) =>
                {
                    if (ison)
                    {
                        ApiRequest(url, jsonData, actionResult, viewName);
                    } else
                    {
                        Application.Quit();
                    }
                }, 10);
            });
            return;
        }
        // The lambda runs when ZalrerenHTTPRequest finishes the Post, not during this call.
        // ApiRequest therefore returns before any result exists, and the recursive retries below
        // start new requests rather than looping synchronously.
        ZalrerenHTTPRequest.Instance.Post(url, jsonData, headers, (request) =>
        {
            if (!request.isHttpError && !request.isNetworkError)
            {
                // A body that JsonHelper cannot map gives null here and only a hint is shown;
                // actionResult is not called, so the caller's callback never runs for such a
                // response.
                RequestBase data = ZalreRen.JsonHelper.ConvertClass<RequestBase>(request.downloadHandler.text);
                if (data == null)
                {
                    UIMgr.Instance.Open("HintFrameView", false, (obj) => { HintFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("25"), null); });
                }
                else
                {
                    // Codes are matched by absolute value after rounding, so -100000 is handled
                    // like 100000 and -10000 like 10000. A code that matches no case, including 0
                    // and ordinary error codes, falls through to default and reaches actionResult.
                    switch (Mathf.RoundToInt(Mathf.Abs(data.code)))
                    {
                        case 10000:
                            {
                                // Excluding the login URL stops a failing login from triggering
                                // another login for itself; for User/Login this case ends without
                                // any callback. For other URLs the stored user name and password
                                // go to UserLogin, and only a non-null login result re-issues the
                                // original request. actionResult is called later by that retried
                                // request, never from this branch.
                                if (!url.Contains("User/Login"))
                                {
                                    Login param = new Login();
                                    param.phone = ConfigDataManger.Instance.userConfig.userName;
                                    // The Login payload gets the stored userPassword after
                                    // CommFun.Crypt.DecryptDES with APIConfig.Keys, while phone is
                                    // the stored userName.
                                    param.password = CommFun.Crypt.DecryptDES(ConfigDataManger.Instance.userConfig.userPassword, APIConfig.Keys);//密码
                                    UserLogin(param, (data1) =>
                                    {
                                        if (data1 != null)
                                        {
                                            ApiRequest(url, jsonData, actionResult, viewName);
                                        }
                                    });
                                }
                            }
                            break;
                        case 100000:
                            {
                                // The replacement token is read from the response headers under
                                // "Token". It is written to the user config, pushed into headers
                                // through SetHeader and saved, all before the retry, so the
                                // retried request already carries it. If the header is missing,
                                // nothing else happens and actionResult is not called.
                                var responseHeaders = request.GetResponseHeaders();
                                if (responseHeaders.ContainsKey("Token"))
                                {
                                    Debug.LogError("token 发生改变");
                                    // 更新 Token
                                    ConfigDataManger.Instance.userConfig.token = responseHeaders["Token"];
                                    // 设置请求头
                                    SetHeader("Token", ConfigDataManger.Instance.userConfig.token);
                                    //保存Token
                                    ConfigDataManger.Instance.SaveUserConfig();
                                    // Same url, body, callback and viewName as the first attempt,
                                    // so the caller sees only the retried outcome.
                                    ApiRequest(url, jsonData, actionResult, viewName);
                                }
                            }
                            break;
                        // For 20000 a dialog with language entry "83" opens, and confirming it
                        // opens ConversionView. actionResult is not called for this code, so the
                        // caller's callback does not run.
                        case 20000:
                            {
                                //开通服务弹窗
                                UIMgr.Instance.Open("AffirmFrameView", false, (obj) =>
                                {
                                    // The dialog component is taken from the opened object here,
                                    // while the offline dialog above uses
                                    // AffirmFrameView.Instance.
                                    var AffirmFrameView = obj.gameObject.GetComponent<AffirmFrameView>();
                                    string strInfo = MultilingualManage.Instance.GetLanguageValueForID("83");
                                    Action<bool> action = (isOK) =>
                                    {
                                        if (isOK)
                                        {
                                            UIMgr.Instance.Open("ConversionView", false);
                                        }
                                    };
                                    AffirmFrameView.SetInit(strInfo, action, null, false);
                                });

                            }
                            break;
                        // Uses the same dialog pattern with language entry "76", and confirming it
                        // opens PopupWindowManage's pay window. Unlike 20000, the raw text is also
                        // passed to actionResult, so the caller sees the non-zero code and takes
                        // its own failure path.
                        case 20001:
                            {
                                //开通服务弹窗
                                UIMgr.Instance.Open("AffirmFrameView", false, (obj) =>
                                {
                                    var AffirmFrameView = obj.gameObject.GetComponent<AffirmFrameView>();
                                    string strInfo = MultilingualManage.Instance.GetLanguageValueForID("76"); //下载素材 前 需要购买服务
                                    Action<bool> action = (isOK) =>
                                    {
                                        if (isOK)
                                        {
                                            PopupWindowManage.Instance.PayWindow(false);
                                        }
                                    };
                                    AffirmFrameView.SetInit(strInfo, action, null, false);
                                });
                                // Runs right after the dialog is requested, not after the user
                                // answers it.
                                actionResult?.Invoke(request.downloadHandler.text);
                            }
                            break;
                        default:
                            {
                                // The path for code 0 and for every unlisted code; callers decide
                                // success or failure from requestData.code themselves.
                                actionResult?.Invoke(request.downloadHandler.text);
                            }
                            break;
                    }
                }
            }
            else
            {
                // When viewName is given and UIMgr no longer has that UI, the failure is dropped
                // with no log, dialog or callback. A request tied to a closed view therefore fails
                // silently.
                if (!string.IsNullOrEmpty(viewName) && UIMgr.Instance.GetUI(viewName) == null) return;
                // In Render run mode the error is only logged, and RenderCompleteRestart is called
                // if OctaneZalrerenCtl.Instance exists. No dialog, retry or callback follows.
                if(App.Instance.runModel == ZalreRenRunMode.Render)
                {
                    OctaneZalrerenCtl.Instance?.RenderCompleteRestart();
                    Debug.LogError("http响应出现错误request.error =" + request.error);
                    return;
                }
                Debug.LogError("http响应出现错误request.error =" + request.error);
                // Otherwise a dialog shows language entry "87" plus request.error. Confirming
                // re-issues the whole request; declining drops it without a callback.
                UIMgr.Instance.Open("AffirmFrameView", false, (obj) =>
                    {
                        obj.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("87") + "错误信息:" + request.error, (isOK) =>
                        {
                            if (isOK)
                            {
                                ApiRequest(url, jsonData, actionResult, viewName);
                            }
                        }, 10);
                    });
            }
        });
    }


    #region 请求数据
    /// <summary>
    /// Builds a WWWForm from formData. byte[] values are added as binary data under their key, and
    /// every other value is added as a text field via ToString. For example, {"name": "a", "file":
    /// bytes} gives one text field and one binary part. A null or empty dictionary yields an empty
    /// form.
    /// </summary>
    protected WWWForm CreatePostData(Dictionary<string, object> formData)
    {
        WWWForm wwwForm = new WWWForm();
        if (formData != null && formData.Count > 0)
        {
            foreach (var item in formData)
            {
                if (item.Value is byte[])
                {
                    wwwForm.AddBinaryData(item.Key, item.Value as byte[]);
                }
                else
                {
                    wwwForm.AddField(item.Key, item.Value.ToString());
                }
            }
        }
        return wwwForm;
    }

    /// <summary>
    /// Upload counterpart of ApiRequest. It sends the multipart sections with UpLoadByPut and the
    /// shared headers, then hands action the raw UnityWebRequest plus the isDone flag from
    /// ZalrerenHTTPRequest. It handles 10000 and 100000 like ApiRequest but has no 20000 or 20001
    /// case, so those codes reach action.
    /// </summary>
    void FileUpload(string url, List<IMultipartFormSection> wwwForm, Action<UnityEngine.Networking.UnityWebRequest, bool> action)
    {
        // Same offline handling as ApiRequest: confirming retries with the same section list, and
        // the other choice quits.
        if (CommFuns.ExamineNetwork() == 0)
        {
            UIMgr.Instance.Open("AffirmFrameView", false, (obj) =>
            {
                AffirmFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("7"), "重连", "退出", (ison) =>
                {
                    if (ison)
                    {
                        FileUpload(url, wwwForm, action);
                    }
                    else
                    {
                        Application.Quit();
                    }
                });
            });
            return;
        }
        Debug.Log("url=" + url);
        // The lambda runs after the upload completes; the body is logged in full before parsing.
        ZalrerenHTTPRequest.Instance.UpLoadByPut(url, wwwForm, headers, (request, isDone) =>
        {
            if (!request.isHttpError && !request.isNetworkError)
            {
                Debug.Log(request.downloadHandler.text);
                RequestBase requestData = ZalreRen.JsonHelper.ConvertClass<RequestBase>(request.downloadHandler.text);
                // Unlike ApiRequest, an unparsable body here offers a retry dialog with language
                // entry "25" rather than a plain hint.
                if (requestData == null)
                {
                    Debug.Log("requestData=null");
                    UIMgr.Instance.Open("AffirmFrameView", false, (obj) =>
                    {
                        obj.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("25") + "Error:" + request.error, (isOK) =>
                        {
                            if (isOK)
                            {
                                FileUpload(url, wwwForm, action);
                            }
                        }, 10);
                    });
                }
                else
                {
                    switch (Mathf.RoundToInt(Mathf.Abs(requestData.code)))
                    {
                        // There is no URL check here, because only upload URLs reach this method.
                        // Login credentials are rebuilt from the stored config, and a non-null
                        // login result re-sends the upload; action is not called on this path.
                        case 10000:
                            {
                                Login param = new Login();
                                param.phone = ConfigDataManger.Instance.userConfig.userName;
                                param.password = CommFun.Crypt.DecryptDES(ConfigDataManger.Instance.userConfig.userPassword, APIConfig.Keys);//密码
                                UserLogin(param, (data1) =>
                                {
                                    if (data1 != null)
                                    {
                                        FileUpload(url, wwwForm, action);
                                    }
                                });
                            }
                            break;
                        case 100000:
                            {
                                // Token rotation works as in ApiRequest. The retry passes the same
                                // List<IMultipartFormSection> object again, and action is not
                                // called if the header is missing.
                                var responseHeaders = request.GetResponseHeaders();
                                if (responseHeaders.ContainsKey("Token"))
                                {
                                    Debug.Log(" token 发生改变");
                                    ConfigDataManger.Instance.userConfig.token = responseHeaders["Token"];
                                    SetHeader("Token", ConfigDataManger.Instance.userConfig.token);
                                    ConfigDataManger.Instance.SaveUserConfig();
                                    FileUpload(url, wwwForm, action);
                                }
                            }
                            break;
                        default:
                            {
                                // Every other code reaches action, including 0 and error codes.
                                // The public overload relies on this branch running only after
                                // requestData parsed successfully.
                                if (action != null)
                                {
                                    action(request, isDone);
                                }
                            }
                            break;
                    }
                }
            }
            else
            {
                // Transport errors always get the retry dialog here. There is no viewName or
                // render-mode check as in ApiRequest.
                Debug.LogError("http响应出现错误request.error = " + request.error);
                UIMgr.Instance.Open("AffirmFrameView", false, (obj) =>
                {
                    obj.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("87") + "Error:" + request.error, (isOK) =>
                    {
                        if (isOK)
                        {
                            FileUpload(url, wwwForm, action);
                        }
                    }, 10);
                });
            }
        });
    }
    /// <summary>
    /// 上传文件
    /// </summary>
    public void FileUpload(List<IMultipartFormSection> wwwForm, Action<FileData> action)
    {
        // The query carries a time value from CommFuns.GetStringForTimeForMS. The private
        // overload's result is then read as a RequestBase envelope whose result becomes FileData.
        string url = $"http://v2.api.service.example/File/Upload?time={CommFuns.GetStringForTimeForMS()}";
        FileUpload(url, wwwForm, (request, isDone) =>
        {
            // Guards against the private overload handing back no request object; no callback is
            // made in that case.
            if (request == null)
            {
                return;
            }

            // The body is parsed a second time here. requestData needs no null check, because the
            // private overload only calls back after its own parse of the same text succeeded.
            RequestBase requestData = ZalreRen.JsonHelper.ConvertClass<RequestBase>(request.downloadHandler.text);
            Debug.Log("requestData.result=" + request.downloadHandler.ToString());
            // A non-zero code and a false isDone both count as failure, so code 0 with isDone
            // false still fails. action gets null first, and then the server message is shown.
            if (requestData.code != 0 || !isDone)
            {
                if (action != null) action(null);
                UIMgr.Instance.Open("HintFrameView", false, (obj) =>
                {
                    HintFrameView.Instance.SetInit(requestData.message, null);
                });
                return;
            }
            // Only on success is the result object converted into FileData and passed on.
            FileData data = ZalreRen.JsonHelper.ObjectToClass<FileData>(requestData.result);
            if (action != null)
            {
                action(data);
            }
        });
    }

    /// <summary>
    /// 发送邮箱验证码
    /// </summary>
    public void SendEmailRegisterVerifyCode(SendEmailRegister data, Action<bool> action)
    {
        // The e-mail verification flow: serialize SendEmailRegister, post it, then report through
        // action whether code was 0.
        string jsonData = ZalreRen.JsonHelper.ConvertJson<SendEmailRegister>(data);
        ApiRequest("http://v2.api.service.example/User/SendMailRegisterVerifyCode", jsonData, (request) =>
        {
            // An empty response ends the callback with no call to action; this empty-text guard
            // recurs in every endpoint below.
            if (string.IsNullOrEmpty(request)) return;

            RequestBase requestData = ZalreRen.JsonHelper.ConvertClass<RequestBase>(request);
            Debug.Log("RefreshAgentUserinfo.result=" + request);

            // A non-zero code shows the server message and reports false, while code 0 reports
            // true. action is optional here because of the null-conditional calls.
            if (requestData.code != 0)
            {
                UIMgr.Instance.Open("HintFrameView", false, (obj) =>
                {
                    HintFrameView.Instance.SetInit(requestData.message, null);
                });

                action?.Invoke(false);
            }
            else
            {
                action?.Invoke(true);
            }
        });
    }

    /// <summary>
    /// 发送电话验证码
    /// </summary>
    public void SendPhoneRegisterVerifyCode(SendPhoneRegister data, Action<bool> action)
    {
        // Same flow as the e-mail variant, with a SendPhoneRegister body and the phone
        // verification endpoint.
        string jsonData = ZalreRen.JsonHelper.ConvertJson<SendPhoneRegister>(data);
        ApiRequest("http://v2.api.service.example/User/SendPhoneRegisterVerifyCode", jsonData, (request) =>
        {
            if (string.IsNullOrEmpty(request)) return;

            RequestBase requestData = ZalreRen.JsonHelper.ConvertClass<RequestBase>(request);
            Debug.Log("RefreshAgentUserinfo.result=" + request);

            // Failure shows requestData.message in HintFrameView and reports false; success
            // reports true.
            if (requestData.code != 0)
            {
                UIMgr.Instance.Open("HintFrameView", false, (obj) =>
                {
                    HintFrameView.Instance.SetInit(requestData.message, null);
                });

                action?.Invoke(false);
            }
            else
            {
                action?.Invoke(true);
            }
        });
    }

    #endregion
    #region 用户相关
    /// <summary>
    /// 用户注册
    /// </summary>
    public void UserRegister(Register data, Action action)
    {
        // Registration reports only success: action runs on code 0. A failure shows the server
        // message without calling back, so the caller gets no failure signal.
        string jsonData = ZalreRen.JsonHelper.ConvertJson<Register>(data);
        ApiRequest("http://v2.api.service.example/User/Register", jsonData, (request) =>
        {
            if (string.IsNullOrEmpty(request)) return;

            RequestBase requestData = ZalreRen.JsonHelper.ConvertClass<RequestBase>(request);
            Debug.Log("RefreshAgentUserinfo.result=" + request);

            if (requestData.code != 0)
            {

                UIMgr.Instance.Open("HintFrameView", false, (obj) =>
                {
                    HintFrameView.Instance.SetInit(requestData.message, null);
                });
            }
            else
            {
                if(action != null)
                    action();
            }

        });
    }

    public void UserResetPassword(ResetPassword data, Action action)
    {
        string jsonData = ZalreRen.JsonHelper.ConvertJson<ResetPassword>(data);
        // Same shape as UserRegister for password reset. The early return on failure means action
        // runs only for code 0.
        ApiRequest("http://v2.api.service.example/User/ResetPassword", jsonData, (request) =>
        {
            if (string.IsNullOrEmpty(request)) return;

            RequestBase requestData = ZalreRen.JsonHelper.ConvertClass<RequestBase>(request);

            if (requestData.code != 0)
            {
                UIMgr.Instance.Open("HintFrameView", false, (obj) =>
                {
                    HintFrameView.Instance.SetInit(requestData.message, null);
                });
                return;
            }
            if (action != null)
            {
                action();
            }


        });
    }

    /// <summary>
    /// 获取规划空间使用情况
    /// </summary>
    public void GetPlanSpaceInfo()
    {
        //规划空间使用情况
        APIRequestForJsonNoValue<PlanSpaceInfo>("http://v2.api.service.example/Material/GetComponentsNumber", (isOK, datas) =>
        {
             // The result is stored only when the request succeeded and a PlanSpaceInfo was
             // parsed, and then OnChangePlanSpaceInfo notifies listeners. With isHint true, a
             // failure message appears in HintInfoView. DeleteComponentItem and
             // Req_UpoadComponentModel call this after their own success.
             if (isOK && datas != null)
             {
                 ConfigDataManger.Instance.planSpaceInfo = datas;
                 //刷新UI
                 ConfigDataManger.Instance.OnChangePlanSpaceInfo();
             }
        }, true);
    }

    /// <summary>
    /// 用户登录
    /// </summary>
    public void UserLogin(Login data, Action<LoginReturn> action)
    {
        // The login flow serializes Login and posts it to User/Login. On code 0 it converts the
        // result into LoginReturn and publishes it before calling action. Because ApiRequest skips
        // its re-login branch for this URL, a 10000 response here reaches no callback.
        string jsonData = ZalreRen.JsonHelper.ConvertJson<Login>(data);
        Debug.LogFormat("login={0}", "http://v2.api.service.example/User/Login");
        ApiRequest("http://v2.api.service.example/User/Login", jsonData, (request) =>
        {
            if (string.IsNullOrEmpty(request)) return;
            RequestBase requestData = ZalreRen.JsonHelper.ConvertClass<RequestBase>(request);
            if (requestData.code == 0)
            {
                Debug.LogFormat("login返回={0}", requestData.result);
                // ObjectToClass converts the result object. The local folders are then keyed by
                // loginRes.info.phone from the server reply, not by data.phone from the request.
                LoginReturn loginRes = ZalreRen.JsonHelper.ObjectToClass<LoginReturn>(requestData.result);
                //检测本地有没有路径，没有则创建
                Config.ConfigInfo.PathInit(loginRes.info.phone);

                // The first login stores loginRes itself. Later logins keep the existing object
                // and pass the new data to its RefreshAgentUserinfo, so other holders of
                // userInfoStatus keep pointing at the same instance.
                if (ConfigDataManger.Instance.userInfoStatus == null)
                {
                    ConfigDataManger.Instance.userInfoStatus = loginRes;
                }
                else
                {
                    //刷新需要保存的数据
                    ConfigDataManger.Instance.userInfoStatus.RefreshAgentUserinfo(loginRes);
                }

                // Fires after userInfoStatus has been set or refreshed, so listeners always read
                // the new login data.
                ConfigDataManger.Instance.OnChangeUserInfo();

                // socket 接入最新账户信息
                Debug.Log(" data.phone=" + data.phone);
                // Runs only when App.Instance and its sessionClient exist. account comes from the
                // phone sent in the request and token from the stored user config. Init then
                // re-applies that token to headers, and RegisterClient is called last, after both
                // values are set.
                if (App.Instance != null && App.Instance.sessionClient != null)
                {
                    App.Instance.sessionClient.account = data.phone;
                    App.Instance.sessionClient.token = ConfigDataManger.Instance.userConfig.token;
                    Init();
                    App.Instance.sessionClient.RegisterClient();
                }
                // action receives the parsed login result only after the local state and session
                // client have been updated.
                if (action != null)
                {
                    action(loginRes);
                }
            }
            else
            {
                // 如果是 10001 设备异常，修改 logView 状态为验证码状态
                if (Mathf.Abs(requestData.code) == 10001)
                {
                    GameObject logView = UIMgr.Instance.GetUI("LoginView");
                    if (logView == null)
                    {
                        App.Instance.ForceQuit();
                        return;
                    }

                    UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                    {
                        obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("133"), 3);
                    });

                    // 修改界面状态
                    logView.GetComponent<LoginView>().loginViewCtl.inputVerification.gameObject.SetActive(true);

                    // 拉起验证码界面
                    action(null);
                }
                else
                {
                    // Any other failure code shows the server message and passes null to action,
                    // which must therefore not be null here.
                    UIMgr.Instance.Open("HintFrameView", false, (obj) =>
                    {
                        obj.GetComponent<HintFrameView>().SetInit(requestData.message, null);
                    });
                    action(null);
                }
            }
        });
    }

    /// <summary>
    /// App.Instance.willQuit is set before the request is sent, so the flag stays set even if the
    /// logout fails or no response comes. callBack gets true for code 0, and false after the
    /// message is shown otherwise.
    /// </summary>
    public void UserLogout(Action<bool> callBack = null)
    {
        App.Instance.willQuit = true;
        // The body is an empty string; the Token header alone identifies the session to the
        // server.
        ApiRequest("http://v2.api.service.example/User/Logout", string.Empty, (request) =>
        {
            if (string.IsNullOrEmpty(request)) return;
            RequestBase requestData = ZalreRen.JsonHelper.ConvertClass<RequestBase>(request);
            if (requestData.code == 0)
            {
                if (callBack != null)
                {
                    callBack(true);
                }
            }
            else
            {
                UIMgr.Instance.Open("HintFrameView", false, (obj) =>
                {
                    HintFrameView.Instance.SetInit(requestData.message, null);
                });
                if (callBack != null)
                {
                    callBack(false);
                }
            }
        });
    }


    /// <summary>
    /// 发送查询交易状态请求
    /// </summary>
    /// <param name="data"></param>
    public void QueryTradeStatus(QueryTradeStatus data, Action<bool> callBack)
    {
        string jsonData = ZalreRen.JsonHelper.ConvertJson<QueryTradeStatus>(data);
        // Reports only whether the trade status query returned code 0. On any other code the
        // server message is shown first, and then callBack receives false.
        ApiRequest("http://v2.api.service.example/Payment/queryTradeStatus", jsonData, (request) =>
        {
            if (string.IsNullOrEmpty(request)) return;
            RequestBase requestData = ZalreRen.JsonHelper.ConvertClass<RequestBase>(request);
            if (requestData.code == 0)
            {
                if (callBack != null)
                {
                    callBack(true);
                }
            }
            else
            {
                UIMgr.Instance.Open("HintFrameView", false, (obj) =>
                {
                    HintFrameView.Instance.SetInit(requestData.message, null);
                });
                if (callBack != null)
                {
                    callBack(false);
                }
            }
        });
    }

    #endregion 用户相关
    #region 通用请求

    /// <summary>
    /// 网络请求，json 数据无请求参数，只返回状态及标识符
    /// </summary>
    public void APIRequestForJsonNoValue<T>(string url, Action<bool, T> callBack = null, bool isHint = true)
    {
        // The body is empty. On code 0 the result object is serialized back into JSON text and
        // parsed into T, so T can be any type JsonHelper can read, including lists.
        ApiRequest(url, "", (request) =>
        {
            if (string.IsNullOrEmpty(request))
            {
                return;
            }
            Debug.Log(url + " callBack data=" + request);
            RequestBase requestData = ZalreRen.JsonHelper.ConvertClass<RequestBase>(request);
            if (requestData.code == 0)
            {
                string jsonStr = ZalreRen.JsonHelper.ObjectToJson(requestData.result);
                // Special case for LayoutSetting: for example, a result containing "order":[] is
                // rewritten to "order":{} before parsing. Only that exact spelling, with no
                // spaces, is matched, and other T types are never rewritten.
                if (typeof(T) == typeof(LayoutSetting))
                {
                    if (jsonStr.Contains("\"order\":[]"))
                    {
                        jsonStr = jsonStr.Replace("\"order\":[]", "\"order\":{}"); //兼容后段的空数据为 json 数组 为空的情况;
                    }
                }

                T resultClass = ZalreRen.JsonHelper.ConvertClass<T>(jsonStr);
                if (callBack != null) callBack(true, resultClass);
            }
            else
            {
                // On failure HintInfoView appears only when isHint is true and the message is
                // non-empty. The callback always gets false and default(T), which is null for
                // reference types.
                if (isHint && !string.IsNullOrEmpty(requestData.message))
                    UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                    {                         
                        obj.GetComponent<HintInfoView>().SetInit(requestData.message, 3);                         
                    });
                if (callBack != null) callBack(false, default(T));
            }
        });
    }

    /// <summary>
    /// 网络请求，json 数据有请求参数，但是无返回参数
    /// </summary>
    public void APIRequestForJsonNotReturn<T>(string url, T data, Action<bool> callBack = null, string viewName = null)
    {
        // The body comes from ConvertJson<T>. viewName is forwarded, so a transport error for a
        // view that is no longer open is dropped without a dialog.
        string jsonData = ZalreRen.JsonHelper.ConvertJson<T>(data);

        ApiRequest(url, jsonData, (request) =>
        {
            if (string.IsNullOrEmpty(request)) return;
            Debug.Log(url + " callBack data=" + request);
            RequestBase requestData = ZalreRen.JsonHelper.ConvertClass<RequestBase>(request);
            if (requestData.code == 0)
            {
                if (callBack != null) callBack(true);
            }
            else
            {
                // An empty server message suppresses the hint, but callBack still receives false.
                if (!string.IsNullOrEmpty(requestData.message))
                    UIMgr.Instance.Open("HintFrameView", false, (obj) =>
                    {                        
                        HintFrameView.Instance.SetInit(requestData.message, null);
                    });
                if (callBack != null)
                    callBack(false);
            }
        }, viewName);
    }


    /// <summary>
    /// 网络请求，json 数据有请求参数，也有返回参数
    /// </summary>
    public void APIRequestForJson<T, W>(string url, T data, Action<bool, W> callBack = null, string viewName = null, bool isHint = true)
    {
        // T is the request type and W the result type. On code 0 the result object is converted
        // straight into W with ObjectToClass, without the JSON round trip used in
        // APIRequestForJsonNoValue.
        string jsonData = ZalreRen.JsonHelper.ConvertJson<T>(data);
        ApiRequest(url, jsonData, (request) =>
        {
            if (string.IsNullOrEmpty(request)) return;
            Debug.Log(url + " callBack data=" + request);
            RequestBase requestData = ZalreRen.JsonHelper.ConvertClass<RequestBase>(request);
            if (requestData.code == 0)
            {
                W resultClass = ZalreRen.JsonHelper.ObjectToClass<W>(requestData.result);
                if (callBack != null) callBack(true, resultClass);
            }
            else
            {
                // The message is shown only when it is non-empty and isHint is true. callBack then
                // receives false and default(W).
                if (!string.IsNullOrEmpty(requestData.message))
                {
                    if (isHint)
                    {
                        UIMgr.Instance.Open("HintFrameView", false, (obj) =>
                        {
                            HintFrameView.Instance.SetInit(requestData.message, null);
                        });
                    }
                }

                if (callBack != null) callBack(false, default(W));
            }
        }, viewName);
    }

    /// <summary>
    /// 刷新身份信息
    /// </summary>
    public void RefreshAgentUserinfo(Action<bool> callBack = null, string viewName = null)
    {
        Debug.Log("刷新登陆信息:" + "http://v2.api.service.example/Agent/RefreshAgentUserinfo");
        // Posts an empty body and uses viewName the same way as the generic helpers.
        ApiRequest("http://v2.api.service.example/Agent/RefreshAgentUserinfo", string.Empty, (request) =>
        {
            if (string.IsNullOrEmpty(request)) return;
            RequestBase requestData = ZalreRen.JsonHelper.ConvertClass<RequestBase>(request);
            if (requestData.code == 0)
            {
                Debug.LogFormat("刷新返回={0}", requestData.result);
                LoginReturn loginRes = ZalreRen.JsonHelper.ObjectToClass<LoginReturn>(requestData.result);

                // Unlike UserLogin, a null userInfoStatus here means the refreshed data is
                // discarded. OnChangeUserInfo still fires afterwards, and failures show nothing
                // and report false.
                ConfigDataManger.Instance.userInfoStatus?.RefreshAgentUserinfo(loginRes);
                ConfigDataManger.Instance.OnChangeUserInfo();
                if (callBack != null)
                {
                    callBack(true);
                }
            }
            else
            {
                if (callBack != null)
                {
                    callBack(false);
                }
            }
        }, viewName);
    }

    /// <summary>
    /// 创建子账户
    /// </summary>
    public void CreateChildrenAccount(CreateChildrenData data, Action<bool> CallBack = null)
    {
        string jsonData = ZalreRen.JsonHelper.ConvertJson<CreateChildrenData>(data);
        Debug.Log("发送的数据:" + jsonData);
        // The outgoing JSON is logged before sending. CallBack reports true on code 0, and false
        // after the server message on any other code.
        ApiRequest("http://v2.api.service.example/Enterprise/createChildAccount", jsonData, (request) =>
        {
            if (string.IsNullOrEmpty(request))
            {
                return;
            }

            Debug.Log("http://v2.api.service.example/Enterprise/createChildAccount" + " " + request);
            RequestBase requestData = ZalreRen.JsonHelper.ConvertClass<RequestBase>(request);
            if (requestData.code == 0)
            {
                CallBack?.Invoke(true);
            }
            else
            {
                UIMgr.Instance.Open("HintFrameView", false, (obj) =>
                 {
                     HintFrameView.Instance.SetInit(requestData.message, null);
                 });
                CallBack?.Invoke(false);
            }
        });
    }

    /// <summary>
    /// 获取子账户列表
    /// </summary>
    public void GetChildrenAccountList(RequestChildrenAccount data, Action<int, int, List<CreateChildrenData>> CallBack = null)
    {
        string jsonData = ZalreRen.JsonHelper.ConvertJson<RequestChildrenAccount>(data);
        // On success the callback gets requestData.pagecount, requestData.recordsFiltered and the
        // parsed CreateChildrenData list, with paging values taken from the envelope rather than
        // the list. A failure only shows the message and does not call back.
        ApiRequest("http://v2.api.service.example/Enterprise/getChildrenAccount", jsonData, (request) =>
        {
            if (string.IsNullOrEmpty(request))
            {
                return;
            }

            RequestBase requestData = ZalreRen.JsonHelper.ConvertClass<RequestBase>(request);
            if (requestData.code == 0)
            {
                List<CreateChildrenData> allData = ZalreRen.JsonHelper.ObjectToClass<List<CreateChildrenData>>(requestData.result);
                Debug.Log(string.Format("返回数据,pagecout = {0}:alldata.count = {1}", request, allData.Count));
                CallBack?.Invoke(requestData.pagecount, requestData.recordsFiltered, allData);
            }
            else
            {
                UIMgr.Instance.Open("HintFrameView", false, (obj) =>
                {
                    HintFrameView.Instance.SetInit(requestData.message, null);
                });
            }
        });
    }

    /// <summary>
    /// 删除子账户
    /// </summary>
    public void DeleteChildrenAccount(int id, Action<bool> CallBack = null)
    {
        // The caller passes only the id, which is wrapped into DeleteChildrenData.accid before
        // serializing.
        DeleteChildrenData param = new DeleteChildrenData();
        param.accid = id;
        string jsonData = ZalreRen.JsonHelper.ConvertJson<DeleteChildrenData>(param);
        ApiRequest("http://v2.api.service.example/Enterprise/deleteChildAccount", jsonData, (request) =>
        {
            if (string.IsNullOrEmpty(request))
            {
                return;
            }

            RequestBase requestData = ZalreRen.JsonHelper.ConvertClass<RequestBase>(request);
            if (requestData.code == 0)
            {
                CallBack?.Invoke(true);
            }
            else
            {
                UIMgr.Instance.Open("HintFrameView", false, (obj) =>
                {
                    HintFrameView.Instance.SetInit(requestData.message, null);
                });
                CallBack?.Invoke(false);
            }
         });
    }
    /// <summary>
    ///  使用json数据请求 获取目录树
    /// </summary>
    public void GetCategoryList(ReCategory data, Action<List<Catalogue>> callBack = null)
    {
        string jsonData = ZalreRen.JsonHelper.ConvertJson<ReCategory>(data);
        // The result is converted into CatalogueTree, and only its tree list reaches the callback.
        // A failure shows the message and does not call back.
        ApiRequest("http://v2.api.service.example/Material/getCategoryList", jsonData, (request) =>
        {
            if (string.IsNullOrEmpty(request)) return;
            RequestBase requestData = ZalreRen.JsonHelper.ConvertClass<RequestBase>(request);
            if (requestData.code == 0)
            {
                CatalogueTree catalogueAll = ZalreRen.JsonHelper.ObjectToClass<CatalogueTree>(requestData.result);
                Debug.Log("GetCategoryList=" + request);
                if (callBack != null) callBack(catalogueAll.tree);
            }
            else
            {
                UIMgr.Instance.Open("HintFrameView", false, (obj) =>
                {
                    HintFrameView.Instance.SetInit(requestData.message, null);
                });
            }
        });
    }

    /// <summary>
    /// 获取基础组件列表
    /// </summary>
    public void GetBasicComponents(ReBasicComponent reData, Action<List<BasicComponent>> callBack = null)
    {
        string jsonData = ZalreRen.JsonHelper.ConvertJson<ReBasicComponent>(reData);
        Debug.Log("json=" + jsonData);
        // The result list becomes List<BasicComponent>. Failure shows the message only, with no
        // callback.
        ApiRequest("http://v2.api.service.example/Material/GetBasicComponents", jsonData, (request) =>
        {
            if (string.IsNullOrEmpty(request)) return;
            RequestBase requestData = ZalreRen.JsonHelper.ConvertClass<RequestBase>(request);

            if (requestData.code == 0)
            {
                List<BasicComponent> basicComponents = ZalreRen.JsonHelper.ObjectToClass<List<BasicComponent>>(requestData.result);
                if (callBack != null) callBack(basicComponents);
            }
            else
            {
                UIMgr.Instance.Open("HintFrameView", false, (obj) =>
                {
                    HintFrameView.Instance.SetInit(requestData.message, null);
                });
            }
        });
    }

    /// <summary>
    /// 修改背包组件信息
    /// </summary>
    private void ModifyBackPackComponentInfo(BasicComponent data, Action<bool> callBack = null)
    {
        // Maps a BasicComponent onto the update request: id goes as a string, name goes as alias,
        // and directory_id is copied unchanged.
        ModifyBackPackComponent param = new ModifyBackPackComponent()
        {
            id = data.id.ToString(),
            alias = data.name,
            directory_id = data.directory_id
        };
        string jsonData = ZalreRen.JsonHelper.ConvertJson<ModifyBackPackComponent>(param);
        ApiRequest("http://v2.api.service.example/Material/UpdateComponentItem", jsonData, (request) =>
        {
            if (string.IsNullOrEmpty(request)) return;
            RequestBase requestData = ZalreRen.JsonHelper.ConvertClass<RequestBase>(request);
            if (requestData.code == 0)
            {
                Debug.Log("request.downloadHandler.text=" + request);
                if (callBack != null) callBack(true);
            }
            else
            {
                UIMgr.Instance.Open("HintFrameView", false, (obj) =>
                {
                    HintFrameView.Instance.SetInit(requestData.message, null);
                });
                callBack?.Invoke(false);
            }
        });
    }

    /// <summary>
    /// 修改组件信息
    /// </summary>
    public void ModifyComponentInfo(BasicComponent data, Action<bool> callBack = null)
    {
        // Routes by packet_id. When it is 0 the item is remarked through RemarkComponentItem; any
        // other value, negative ones included, goes through UpdateComponentItem. callBack is
        // forwarded unchanged either way and reports true or false.
        if (data.packet_id == 0)
        {
            MaterialRemarkComponentItem(data, callBack);
            return;
        }
        ModifyBackPackComponentInfo(data, callBack);
    }

    /// <summary>
    /// 对素材库组件进行备注
    /// </summary>
    private void MaterialRemarkComponentItem(BasicComponent data, Action<bool> callBack = null)
    {
        // Only the id, as material_id in string form, and the name are sent; directory_id is not
        // part of this request.
        MaterialRemarkComponent param = new MaterialRemarkComponent()
        {
            material_id = data.id.ToString(),
            name = data.name
        };
        string jsonData = ZalreRen.JsonHelper.ConvertJson<MaterialRemarkComponent>(param);
        ApiRequest("http://v2.api.service.example/Material/RemarkComponentItem", jsonData, (request) =>
        {
            if (string.IsNullOrEmpty(request)) return;
            RequestBase requestData = ZalreRen.JsonHelper.ConvertClass<RequestBase>(request);
            if (requestData.code == 0)
            {
                Debug.Log("request.downloadHandler.text=" + request);
                if (callBack != null) callBack(true);
            }
            else
            {
                UIMgr.Instance.Open("HintFrameView", false, (obj) =>
                {
                    HintFrameView.Instance.SetInit(requestData.message, null);
                });
                callBack?.Invoke(false);
            }
        });
    }

    /// <summary>
    /// 获取素材库组件列表
    /// </summary>
    public void GetGlobalComponents(GlobalComponent globalComponent, Action<List<BasicComponent>, RequestBase> callBack = null)
    {
        string jsonData = ZalreRen.JsonHelper.ConvertJson<GlobalComponent>(globalComponent);
        // The callback receives the list plus the whole envelope, so callers can read paging
        // fields such as pagecount. A failure shows the message without calling back.
        ApiRequest("http://v2.api.service.example/Material/getGlobalComponents", jsonData, (request) =>
        {
            if (string.IsNullOrEmpty(request)) return;
            RequestBase requestData = ZalreRen.JsonHelper.ConvertClass<RequestBase>(request);
            Debug.Log("request.downloadHandler.text=" + request);
            if (requestData.code == 0)
            {
                List<BasicComponent> globalComponents = ZalreRen.JsonHelper.ObjectToClass<List<BasicComponent>>(requestData.result);
                if (callBack != null) callBack(globalComponents, requestData);
            }
            else
            {
                UIMgr.Instance.Open("HintFrameView", false, (obj) =>
                {
                    HintFrameView.Instance.SetInit(requestData.message, null);
                });
            }
        });
    }

    /// <summary>
    /// 获取品牌方组件
    /// </summary>
    public void GetBrandComponents(GlobalBrandComponent globalComponent, Action<List<BasicComponent>, RequestBase> callBack = null)
    {
        string jsonData = ZalreRen.JsonHelper.ConvertJson<GlobalBrandComponent>(globalComponent);
        // Same shape as GetGlobalComponents, with a GlobalBrandComponent body and the brand
        // component endpoint.
        ApiRequest("http://v2.api.service.example/Brand/getBrandComponents", jsonData, (request) =>
        {
            if (string.IsNullOrEmpty(request)) return;
            RequestBase requestData = ZalreRen.JsonHelper.ConvertClass<RequestBase>(request);
            Debug.Log("request.downloadHandler.text=" + request);
            if (requestData.code == 0)
            {
                List<BasicComponent> globalComponents = ZalreRen.JsonHelper.ObjectToClass<List<BasicComponent>>(requestData.result);
                if (callBack != null) callBack(globalComponents, requestData);
            }
            else
            {
                UIMgr.Instance.Open("HintFrameView", false, (obj) =>
                {
                    HintFrameView.Instance.SetInit(requestData.message, null);
                });
            }
        });
    }

    /// <summary>
    /// 购买全球组件
    /// </summary>
    public void BuyGlobalComponent(ReBuyComponent data, Action<BuyComponent> callBack = null)
    {
        string jsonData = ZalreRen.JsonHelper.ConvertJson<ReBuyComponent>(data);
        Debug.Log("BuyGlobalComponent json=" + jsonData);
        // On code 0 the result becomes BuyComponent. On failure the message is shown and the
        // callback receives null, so callers can tell the two apart.
        ApiRequest("http://v2.api.service.example/Material/buyGlobalComponent", jsonData, (request) =>
        {
            if (string.IsNullOrEmpty(request)) return;
            RequestBase requestData = ZalreRen.JsonHelper.ConvertClass<RequestBase>(request);
            Debug.Log("request.downloadHandler.text=" + request);
            if (requestData.code == 0)
            {
                BuyComponent buyBeforeAfter = ZalreRen.JsonHelper.ObjectToClass<BuyComponent>(requestData.result);
                if (callBack != null) callBack(buyBeforeAfter);
            }
            else
            {
                UIMgr.Instance.Open("HintFrameView", false, (obj) =>
                {
                    HintFrameView.Instance.SetInit(requestData.message, null);
                });
                if (callBack != null) callBack(null);
            }
        });
    }

    /// <summary>
    /// 获取消费历史
    /// </summary>
    public void GetConsumeHistory(GetHistory data, Action<List<ConsumeHistory>> callBack = null)
    {
        string jsonData = ZalreRen.JsonHelper.ConvertJson<GetHistory>(data);
        // Parses the result into ConsumeHistory items. A failure shows the message and does not
        // call back.
        ApiRequest("http://v2.api.service.example/Payment/getConsumeHistory", jsonData, (request) =>
        {
            if (string.IsNullOrEmpty(request)) return;
            RequestBase requestData = ZalreRen.JsonHelper.ConvertClass<RequestBase>(request);
            if (requestData.code == 0)
            {
                List<ConsumeHistory> consumeHistories = ZalreRen.JsonHelper.ObjectToClass<List<ConsumeHistory>>(requestData.result);
                if (callBack != null) callBack(consumeHistories);
            }
            else
            {
                UIMgr.Instance.Open("HintFrameView", false, (obj) =>
                {
                    HintFrameView.Instance.SetInit(requestData.message, null);
                });
            }
        });
    }

    /// <summary>
    /// 获取充值历史
    /// </summary>
    public void GetChargeHistory(GetHistory data, Action<List<ConsumeHistory>> callBack = null)
    {
        string jsonData = ZalreRen.JsonHelper.ConvertJson<GetHistory>(data);
        // Takes a GetHistory body and returns ConsumeHistory items. A failure shows the message
        // without a callback.
        ApiRequest("http://v2.api.service.example/Payment/getConsumeHistory", jsonData, (request) =>
        {
            if (string.IsNullOrEmpty(request)) return;
            RequestBase requestData = ZalreRen.JsonHelper.ConvertClass<RequestBase>(request);
            if (requestData.code == 0)
            {
                List<ConsumeHistory> consumeHistories = ZalreRen.JsonHelper.ObjectToClass<List<ConsumeHistory>>(requestData.result);
                Debug.Log("request.downloadHandler.text=" + request);
                if (callBack != null) callBack(consumeHistories);
            }
            else
            {
                UIMgr.Instance.Open("HintFrameView", false, (obj) =>
                {
                    HintFrameView.Instance.SetInit(requestData.message, null);
                });
            }
        });
    }

    /// <summary>
    /// 获取背包组件列表
    /// </summary>
    public void GetBackpackComponents(ReCategory data, Action<List<BasicComponent>> callBack = null)
    {
        string jsonData = ZalreRen.JsonHelper.ConvertJson<ReCategory>(data);
        Debug.Log("json=" + jsonData);
        // Reuses the ReCategory request shape, and the result list becomes BasicComponent items. A
        // failure shows the message only.
        ApiRequest("http://v2.api.service.example/Material/getComponents", jsonData, (request) =>
        {
            if (string.IsNullOrEmpty(request)) return;
            RequestBase requestData = ZalreRen.JsonHelper.ConvertClass<RequestBase>(request);
            if (requestData.code == 0)
            {
                List<BasicComponent> basicComponent = ZalreRen.JsonHelper.ObjectToClass<List<BasicComponent>>(requestData.result);
                if (callBack != null) callBack(basicComponent);
            }
            else
            {
                UIMgr.Instance.Open("HintFrameView", false, (obj) =>
                {
                    HintFrameView.Instance.SetInit(requestData.message, null);
                });
            }
        });
    }

    /// <summary>
    /// 获取背包/公共素材详情
    /// </summary>
    public void GetComponentItem(ReComponent data, Action<BasicComponent> callBack = null)
    {
        // A negative mid is rejected before any request is made. The hint formats language entry
        // "121" with mid, and callBack gets null at once. For example, mid -1 sends nothing, while
        // mid 0 is sent normally.
        if (data.mid < 0)
        {
            UnityEngine.Debug.Log("获取错误数据:" + data.mid.ToString());
            UIMgr.Instance.Open("HintInfoView", false, (obj) => { obj.GetComponent<HintInfoView>().SetInit(string.Format(MultilingualManage.Instance.GetLanguageValueForID("121"), data.mid), 3); });
            callBack?.Invoke(null);
            return;
        }

        string jsonData = ZalreRen.JsonHelper.ConvertJson<ReComponent>(data);
        ApiRequest("http://v2.api.service.example/Material/getComponentItem", jsonData, (request) =>
        {
            if (string.IsNullOrEmpty(request)) return;
            RequestBase requestData = ZalreRen.JsonHelper.ConvertClass<RequestBase>(request);
            if (requestData.code == 0)
            {
                Debug.Log("json=" + jsonData + "  requestData.result=" + requestData.result?.ToString());
                BasicComponent basicComponent = ZalreRen.JsonHelper.ObjectToClass<BasicComponent>(requestData.result);
                // On success the local component store is amended before the callback, so code in
                // the callback already sees the updated store.
                ConfigDataManger.Instance.AmendLocalComponent(basicComponent);

                if (callBack != null) callBack(basicComponent);
            }
            else
            {
                // Failure appends ":" and mid to the server message, for example "message:42",
                // then passes null.
                UIMgr.Instance.Open("HintInfoView", false, (obj) => { obj.GetComponent<HintInfoView>().SetInit(requestData.message + ":" + data.mid.ToString(), 3); });
                if (callBack != null) callBack(null);
            }
        });
    }

    /// <summary>
    /// 在背包中删除组件
    /// </summary>
    public void DeleteComponentItem(DeComponent data, Action<bool> callBack = null)
    {
        string jsonData = ZalreRen.JsonHelper.ConvertJson<DeComponent>(data);
        ApiRequest("http://v2.api.service.example/Material/DeleteComponentsItem", jsonData, (request) =>
        {
            if (string.IsNullOrEmpty(request)) return;
            RequestBase requestData = ZalreRen.JsonHelper.ConvertClass<RequestBase>(request);
            Debug.Log("request.downloadHandler.text=" + request);
            if (requestData.code == 0)            {
                // The callback runs first. GetPlanSpaceInfo then starts a separate request, and
                // its result arrives later through ConfigDataManger.OnChangePlanSpaceInfo.
                if (callBack != null) callBack(true);
                GetPlanSpaceInfo();
            }
            else
            {
                UIMgr.Instance.Open("HintFrameView", false, (obj) =>
                {
                    HintFrameView.Instance.SetInit(requestData.message, null);
                });
                if (callBack != null) callBack(false);
            }
        });
    }

    /// <summary>
    /// 激活分类
    /// </summary>
    /// <param name="data"></param>
    public void ActivateCategory(ReCategory data, Action<RequestBase> callBack)
    {
        string jsonData = ZalreRen.JsonHelper.ConvertJson<ReCategory>(data);
        // On code 0 the whole envelope reaches callBack, which is called without a null check
        // here. A failure shows the message and does not call back.
        ApiRequest("http://v2.api.service.example/Material/activateCategoryItem", jsonData, (request) =>
        {
            if (string.IsNullOrEmpty(request)) return;
            RequestBase requestData = ZalreRen.JsonHelper.ConvertClass<RequestBase>(request);
            Debug.Log("request.downloadHandler.text=" + request);
            if (requestData.code == 0)
            {
                callBack(requestData);
            }
            else
            {
                UIMgr.Instance.Open("HintFrameView", false, (obj) =>
                {
                    HintFrameView.Instance.SetInit(requestData.message, null);
                });
            }
        });
    }

    /// <summary>
    /// 获取应用配置
    /// </summary>
    public void GetConfig(Action<AppConfig> callBack = null)
    {

        ApiRequest("http://v2.api.service.example/Config/getConfig", string.Empty, (request) =>
        {
            if (string.IsNullOrEmpty(request)) return;
            RequestBase requestData = ZalreRen.JsonHelper.ConvertClass<RequestBase>(request);
            if (requestData.code == 0)
            {
                // The new AppConfig is stored and saved through ConfigDataManger before the
                // callback, so the callback and later readers see the same object. Failure passes
                // null after the message.
                ConfigDataManger.Instance.appConfig = ZalreRen.JsonHelper.ObjectToClass<AppConfig>(requestData.result);
                ConfigDataManger.Instance.SaveAppConfig();
                Debug.Log("request.downloadHandler.text=" + request);

                if (callBack != null) callBack(ConfigDataManger.Instance.appConfig);
            }
            else
            {
                UIMgr.Instance.Open("HintFrameView", false, (obj) =>
                {
                    HintFrameView.Instance.SetInit(requestData.message, null);
                });
                if (callBack != null) callBack(null);
            }
        });
    }

    /// <summary>
    /// 提交意见
    /// </summary>
    public void SubmitSuggestion(Suggestion data, Action<RequestBase> callBack)
    {

        string jsonData = ZalreRen.JsonHelper.ConvertJson<Suggestion>(data);
        // On code 0 callBack receives the envelope; failure only shows the message.
        ApiRequest("http://v2.api.service.example/Notice/createSuggestion", jsonData, (request) =>
        {
            if (string.IsNullOrEmpty(request)) return;
            RequestBase requestData = ZalreRen.JsonHelper.ConvertClass<RequestBase>(request);
            if (requestData.code == 0)
            {
                if (callBack != null) callBack(requestData);
            }
            else
            {
                UIMgr.Instance.Open("HintFrameView", false, (obj) =>
                {
                    HintFrameView.Instance.SetInit(requestData.message, null);
                });
            }
        });
    }

    /// <summary>
    /// 保存网点信息
    /// </summary>
    public void UpdateProfile(UpdateProfile data, Action<RequestBase> callBack, string viewName = null)
    {
        Debug.Log("保存数据");
        string jsonData = ZalreRen.JsonHelper.ConvertJson<UpdateProfile>(data);
        Debug.Log("UpdateProfile=" + jsonData);
        // viewName is forwarded so a transport error after the view closes is dropped. Success
        // passes the envelope, and failure shows the message without a callback.
        ApiRequest("http://v2.api.service.example/User/UpdateProfile", jsonData, (request) =>
        {
            if (string.IsNullOrEmpty(request))
            {
                return;
            }
            RequestBase requestData = ZalreRen.JsonHelper.ConvertClass<RequestBase>(request);
            Debug.Log("request.downloadHandler.text=" + request);
            if (requestData.code == 0)
            {
                if (callBack != null) callBack(requestData);
            }
            else
            {
                UIMgr.Instance.Open("HintFrameView", false, (obj) =>
                {
                    HintFrameView.Instance.SetInit(requestData.message, null);
                });
            }
        }, viewName);
    }

    /// <summary>
    /// 钻石兑换金币
    /// </summary>
    public void DiamondToGold(ReDiamondToGold data, Action<DiamondToGoldData> callBack)
    {
        string jsonData = ZalreRen.JsonHelper.ConvertJson<ReDiamondToGold>(data);
        // On success the returned diamond and gold balances overwrite userInfoStatus.status, and
        // OnChangeUserInfo notifies listeners before the callback. userInfoStatus must already
        // exist, as set by UserLogin. A failure shows no message and passes null.
        ApiRequest("http://v2.api.service.example/Payment/DiamondToGold", jsonData, (request) =>
        {
            if (string.IsNullOrEmpty(request)) return;
            RequestBase requestData = ZalreRen.JsonHelper.ConvertClass<RequestBase>(request);
            Debug.Log("request.downloadHandler.text=" + request);
            if (requestData.code == 0)
            {
                DiamondToGoldData diamondToGoldData = ZalreRen.JsonHelper.ObjectToClass<DiamondToGoldData>(requestData.result);
                ConfigDataManger.Instance.userInfoStatus.status.diamond_coin = diamondToGoldData.diamond_balance;
                ConfigDataManger.Instance.userInfoStatus.status.gold_coin = diamondToGoldData.gold_balance;
                ConfigDataManger.Instance.OnChangeUserInfo();
                if (callBack != null) callBack(diamondToGoldData);
            }
            else if (callBack != null) callBack(null);
        });
    }

    /// <summary>
    /// 获取支付方式
    /// </summary>
    public void GetPayMethods(Action<List<PayMethods>> callBack)
    {
        // Posts an empty body and returns the PayMethods list. A failure shows the message without
        // a callback.
        ApiRequest("http://v2.api.service.example/Payment/getPayMethods", string.Empty, (request) =>
        {
            if (string.IsNullOrEmpty(request)) return;
            RequestBase requestData = ZalreRen.JsonHelper.ConvertClass<RequestBase>(request);
            Debug.Log("request.downloadHandler.text=" + request);
            if (requestData.code == 0)
            {
                List<PayMethods> basicComponent = ZalreRen.JsonHelper.ObjectToClass<List<PayMethods>>(requestData.result);
                if (callBack != null) callBack(basicComponent);
            }
            else
            {
                UIMgr.Instance.Open("HintFrameView", false, (obj) =>
                {
                    HintFrameView.Instance.SetInit(requestData.message, null);
                });
            }
        });
    }

    /// <summary>
    /// 激活兑换码
    /// </summary>
    public void ActivateRedeemCode(ReqRedeemCode data, Action<ReRedeemCode> callBack)
    {
        string jsonData = ZalreRen.JsonHelper.ConvertJson<ReqRedeemCode>(data);
        // On code 0 the result becomes ReRedeemCode for the callback. A failure shows the message
        // only.
        ApiRequest("http://v2.api.service.example/Payment/activateRedeemCode", jsonData, (request) =>
        {
            if (string.IsNullOrEmpty(request)) return;
            RequestBase requestData = ZalreRen.JsonHelper.ConvertClass<RequestBase>(request);
            Debug.Log("request.downloadHandler.text=" + request);
            if (requestData.code == 0)
            {
                ReRedeemCode redeemCode = ZalreRen.JsonHelper.ObjectToClass<ReRedeemCode>(requestData.result);
                if (callBack != null) callBack(redeemCode);
            }
            else
            {
                UIMgr.Instance.Open("HintFrameView", false, (obj) =>
                {
                    HintFrameView.Instance.SetInit(requestData.message, null);
                });
            }
        });
    }

    /// <summary>
    /// 获取充值套餐
    /// </summary>
    public void GetChargePackets(Action<List<ChargePackets>> callBack)
    {
        // Posts an empty body and parses the ChargePackets list. A failure shows the message
        // without calling back.
        ApiRequest("http://v2.api.service.example/Payment/getChargePackets", string.Empty, (request) =>
        {
            if (string.IsNullOrEmpty(request)) return;
            RequestBase requestData = ZalreRen.JsonHelper.ConvertClass<RequestBase>(request);
            Debug.Log("request.downloadHandler.text=" + request);
            if (requestData.code == 0)
            {
                List<ChargePackets> consumeHistories = ZalreRen.JsonHelper.ObjectToClass<List<ChargePackets>>(requestData.result);
                if (callBack != null) callBack(consumeHistories);
            }
            else
            {
                UIMgr.Instance.Open("HintFrameView", false, (obj) =>
                {
                    HintFrameView.Instance.SetInit(requestData.message, null);
                });
            }
        });
    }
    /// <summary>
    /// 上传公共组件模型
    /// </summary>
    public void Req_UpoadComponentModel(Req_UpoadComponentModel_Info data, Action<Res_UpoadComponentModel_Info> callBack)
    {
        string jsonData = ZalreRen.JsonHelper.ConvertJson<Req_UpoadComponentModel_Info>(data);
        // Success passes the parsed upload state to the callback and then refreshes plan space
        // usage with GetPlanSpaceInfo. Failure shows the message and passes null.
        ApiRequest("http://v2.api.service.example/Material/UploadComponentItem", jsonData, (request) =>
        {
            if (string.IsNullOrEmpty(request)) return;
            RequestBase requestData = ZalreRen.JsonHelper.ConvertClass<RequestBase>(request);
            Debug.Log("上传公共素材库组件返回数据=" + request);
            if (requestData.code == 0)
            {
                Res_UpoadComponentModel_Info state_info = ZalreRen.JsonHelper.ObjectToClass<Res_UpoadComponentModel_Info>(requestData.result);
                if (callBack != null) callBack(state_info);
                GetPlanSpaceInfo();
            }
            else
            {
                UIMgr.Instance.Open("HintFrameView", false, (obj) =>
                {
                    HintFrameView.Instance.SetInit(requestData.message, null);
                });
                if (callBack != null) callBack(null);
            }
        });
    }

    #endregion 通用请求

    #region 定制，完结
    /// <summary>
    /// 根据分类农贸 获取综合素材库的数据
    /// </summary>
    public void GetGlobalSchema(GetGlobalSchema data, Action<List<BasicComponent>, RequestBase> CallBack = null)
    {
        string jsonData = ZalreRen.JsonHelper.ConvertJson<GetGlobalSchema>(data);
        Debug.Log("发送的数据:" + jsonData);
        // On success the callback gets the component list and the envelope so paging can be read.
        // Failure shows the message and passes null for both.
        ApiRequest("http://v2.api.service.example/material/getGlobalSchemaByTag", jsonData, (request) =>
        {
            if (string.IsNullOrEmpty(request)) return;
            RequestBase requestData = ZalreRen.JsonHelper.ConvertClass<RequestBase>(request);
            if (requestData.code == 0)
            {

                Debug.Log("requestData.pagecount" + requestData.pagecount.ToString());
                Debug.Log(string.Format("查看返回数据:{0}", requestData.result) + requestData.pagecount.ToString());
                List<BasicComponent> doorDatas = ZalreRen.JsonHelper.ObjectToClass<List<BasicComponent>>(requestData.result);
                CallBack?.Invoke(doorDatas, requestData);
            }
            else
            {
                UIMgr.Instance.Open("HintFrameView", false, (obj) =>
                {
                    HintFrameView.Instance.SetInit(requestData.message, null);
                });
                CallBack?.Invoke(null, null);
            }
        });
    }

    /// <summary>
    /// 创建或修改客户信息
    /// </summary>
    public void CreateOrModifyCustomerInfo(CustomerInfo data, Action<CustomerInfo> callBack = null)
    {
        string jsonData = ZalreRen.JsonHelper.ConvertJson<CustomerInfo>(data);
        Debug.Log("发送的数据:" + jsonData);
        // The callback receives the CustomerInfo returned by the server, not the object that was
        // sent, so server-assigned fields come from the reply. Failure shows the message only.
        ApiRequest("http://v2.api.service.example/Customer/saveCustomerItem", jsonData, (request) =>
        {
            if (string.IsNullOrEmpty(request)) return;
            RequestBase requestData = ZalreRen.JsonHelper.ConvertClass<RequestBase>(request);
            if (requestData.code == 0)
            {
                Debug.Log(string.Format("查看返回数据:{0}", requestData.result));
                CustomerInfo customerInfo = ZalreRen.JsonHelper.ObjectToClass<CustomerInfo>(requestData.result);
                callBack?.Invoke(customerInfo);
            }
            else
            {
                UIMgr.Instance.Open("HintFrameView", false, (obj) =>
                {
                    HintFrameView.Instance.SetInit(requestData.message, null);
                });
            }
        });
    }

    /// <summary>
    /// 删除客户
    /// </summary>
    public void DeleteCustomer(CustomerInfo data, Action callBack = null)
    {
        // The body is a one-entry dictionary, customer_id mapped to data.id, serialized with
        // ObjectToJson rather than ConvertJson.
        Dictionary<string, string> customer = new Dictionary<string, string>();
        customer.Add("customer_id", data.id);

        string jsonData = ZalreRen.JsonHelper.ObjectToJson(customer);
        Debug.Log("发送的数据:" + jsonData);
        ApiRequest("http://v2.api.service.example/Customer/deleteCustomerItem", jsonData, (request) =>
        {
            if (string.IsNullOrEmpty(request)) return;
            RequestBase requestData = ZalreRen.JsonHelper.ConvertClass<RequestBase>(request);
            if (requestData.code == 0)
            {
                Debug.Log(string.Format("查看返回数据:{0}", requestData.result));
                callBack?.Invoke();
            }
            else
            {
                UIMgr.Instance.Open("HintFrameView", false, (obj) =>
                {
                    HintFrameView.Instance.SetInit(requestData.message, null);
                });
            }
        });
    }

    /// <summary>
    /// 获取当前客户列表
    /// </summary>
    public void GetCustomers(Action<List<CustomerInfo>> callBack = null)
    {
        // Only one page is requested, with start 0 and pagesize 2000. There is no follow-up
        // request for further pages.
        string jsonData = ZalreRen.JsonHelper.ConvertJson<RequestCustomers>(new RequestCustomers()
        {
            start = 0,
            pagesize = 2000
        });
        ApiRequest("http://v2.api.service.example/Customer/getCustomers", jsonData, (request) =>
        {
            if (string.IsNullOrEmpty(request)) return;
            RequestBase requestData = ZalreRen.JsonHelper.ConvertClass<RequestBase>(request);
            if (requestData.code == 0)
            {
                Debug.Log(string.Format("查看返回数据:{0}", requestData.result));
                List<CustomerInfo> allCustomer = ZalreRen.JsonHelper.ObjectToClass<List<CustomerInfo>>(requestData.result);
                callBack?.Invoke(allCustomer);
            }
            else
            {
                UIMgr.Instance.Open("HintFrameView", false, (obj) =>
                {
                    HintFrameView.Instance.SetInit(requestData.message, null);
                });
            }
        });
    }

    //获取官网的连接地址
    public void GetWebSchemeInfo(Dictionary<string, string> data, Action<ResWebSchemeInfo> callBack = null)
    {
        // A dictionary body is serialized with DicConvertJson. Success converts the result into
        // ResWebSchemeInfo, and failure passes null after the message.
        string jsonData = ZalreRen.JsonHelper.DicConvertJson(data);
        Debug.Log("json=" + jsonData + ":" + data.Count.ToString());
        ApiRequest("http://v2.api.service.example/union/getshare", jsonData, (request) =>
        {
            if (string.IsNullOrEmpty(request)) return;
            RequestBase requestData = ZalreRen.JsonHelper.ConvertClass<RequestBase>(request);
            if (requestData.code == 0)
            {
                ResWebSchemeInfo state_info = ZalreRen.JsonHelper.ObjectToClass<ResWebSchemeInfo>(requestData.result);
                Debug.Log("request.downloadHandler.text=" + request);
                if (callBack != null) callBack(state_info);
            }
            else
            {
                UIMgr.Instance.Open("HintFrameView", false, (obj) =>
                {
                    HintFrameView.Instance.SetInit(requestData.message, null);
                });
                if (callBack != null) callBack(null);
            }
        });
    }

    /// <summary>
    /// 请求可修改行业
    /// </summary>
    public void RequestModifyInfomationData(Action<List<ModifyInfomationData>> infomationCallBack = null, Action<List<ModifyInfomationData.Identity>> identityCallBack = null)
    {
        // Two independent requests with a null body are started back to back, one for industries
        // and one for identities. Each feeds only its own callback; a failure of one does not
        // affect the other, and this code sets no order between their completions.
        ApiRequest("http://v2.api.service.example/union/getIndustryList", null, (request) =>
        {
            if (string.IsNullOrEmpty(request)) return;
            RequestBase requestData = ZalreRen.JsonHelper.ConvertClass<RequestBase>(request);
            if (requestData.code == 0)
            {
                Debug.Log(string.Format("查看返回数据:{0}", requestData.result));
                List<ModifyInfomationData> allData = ZalreRen.JsonHelper.ObjectToClass<List<ModifyInfomationData>>(requestData.result);
                infomationCallBack?.Invoke(allData);
            }
            else
            {
                UIMgr.Instance.Open("HintFrameView", false, (obj) =>
                {
                    HintFrameView.Instance.SetInit(requestData.message, null);
                });
            }
        });

        // Parses the identity list into ModifyInfomationData.Identity items for identityCallBack;
        // a failure shows the message without calling back.
        ApiRequest("http://v2.api.service.example/union/getIdentityList", null, (request) =>
        {
            if (string.IsNullOrEmpty(request)) return;
            RequestBase requestData = ZalreRen.JsonHelper.ConvertClass<RequestBase>(request);
            if (requestData.code == 0)
            {
                Debug.Log(string.Format("查看返回数据:{0}", requestData.result));
                List<ModifyInfomationData.Identity> allData = ZalreRen.JsonHelper.ObjectToClass<List<ModifyInfomationData.Identity>>(requestData.result);
                identityCallBack?.Invoke(allData);
            }
            else
            {
                UIMgr.Instance.Open("HintFrameView", false, (obj) =>
                {
                    HintFrameView.Instance.SetInit(requestData.message, null);
                });
            }
        });
    }

    /// <summary>
    /// 获取渲染任务列表
    /// </summary>
    public void GetRenderTaskHistory(ReqRenderTaskHistory data, Action<List<RenderTask>, RequestBase> CallBack = null, string view = "")
    {
        string jsonData = ZalreRen.JsonHelper.ConvertJson<ReqRenderTaskHistory>(data);
        Debug.Log("发送的数据:" + jsonData);
        // Sends the ReqRenderTaskHistory body and logs the raw reply. Success passes the
        // RenderTask list with the envelope, and failure passes null for both.
        ApiRequest("http://v2.api.service.example/Render/GetRenderTaskHistory", jsonData, (request) =>
        {
            if (string.IsNullOrEmpty(request)) return;
            Debug.Log("返回数据:" + request);
            RequestBase requestData = ZalreRen.JsonHelper.ConvertClass<RequestBase>(request);
            if (requestData.code == 0)
            {
                List<RenderTask> renderData = ZalreRen.JsonHelper.ObjectToClass<List<RenderTask>>(requestData.result);
                CallBack?.Invoke(renderData, requestData);
            }
            else
            {
                UIMgr.Instance.Open("HintFrameView", false, (obj) =>
                {
                    HintFrameView.Instance.SetInit(requestData.message, null);
                });
                CallBack?.Invoke(null, null);
            }
        });
    }

    public void SetLayoutSetting(LayoutSetting _layoutSetting, Action<bool> CallBack)
    {
        // LoadingView opens before the request and closes only inside the callback. Since
        // APIRequestForJsonNotReturn calls back only for non-empty responses, the view stays open
        // until such a response arrives.
        UIMgr.Instance.Open("LoadingView", false);
        // The result of DeepCopyJson is sent rather than the caller's object. On success a further
        // DeepCopyJson result becomes ConfigDataManger's layoutSetting, so the stored setting is
        // not the instance that was sent.
        LayoutSetting layoutSetting = _layoutSetting.DeepCopyJson<LayoutSetting>();
        Instance.APIRequestForJsonNotReturn("http://v2.api.service.example/Layout/setLayoutSetting", layoutSetting, (isOK) =>
        {
            UIMgr.Instance.Close("LoadingView");
            if (isOK)
            {
                ConfigDataManger.Instance.layoutSetting = layoutSetting.DeepCopyJson<LayoutSetting>();
            }
            CallBack?.Invoke(isOK);
        }, null);
    }

    public void SetEnterprise(EnterpriseConfig _config, Action<bool> CallBack)
    {
        UIMgr.Instance.Open("LoadingView", false);
        // The EnterpriseConfig is wrapped in JsonStrData and that wrapper is what gets serialized.
        // On success, jsonStr.GetData() becomes ConfigDataManger's enterpriseConfig.
        JsonStrData jsonStr = new JsonStrData(_config);

        APIRequestForJsonNotReturn("http://v2.api.service.example/Enterprise/UpdateGlobalRights", jsonStr, (isOK) =>
        {
            // LoadingView is closed before the result is checked, so it closes on both success and
            // failure.
            UIMgr.Instance.Close("LoadingView");
            if (isOK) {
                ConfigDataManger.Instance.enterpriseConfig = jsonStr.GetData();
            }
            CallBack?.Invoke(isOK);
        }, null);
    }
    #endregion
}
