/*
 * Helpers for converting between JSON text, loose objects and typed classes. Most methods use
 * Json.NET, and one uses Unity's JsonUtility. Every method catches its own exceptions, logs them
 * with Debug.LogError, and returns null or default(T). Callers must check the result, because
 * nothing is thrown to them. ObjectToClass changes an object into type T by serializing it with
 * ObjectToJson and then deserializing that text as T.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZalreRen
{

    public static class JsonHelper
    {

        /// <summary>
        /// 将Json数据转换为对象
        /// </summary>
        /// <param name="data">json数据</param>
        /// <returns></returns>
        public static object StringToObject(string data)
        {
            try
            {
                if (data == null)
                {
                    return null;
                }

                // Without a target type, Json.NET returns its own token objects such as JObject or
                // JArray, or primitives, rather than user classes.
                return JsonConvert.DeserializeObject(data);
            }
            catch (Exception ex)
            {
                Debug.LogError("Convert Error!: " + data + " exception: " + ex);
                return null;
            }
        }

        /// <summary>
        /// 将对象序列化为JSON格式
        /// </summary>
        /// <param name="obj">对象实例</param>
        /// <returns>json字符串</returns>
        public static string ObjectToJson(object obj)
        {
            try
            {
                if (obj == null)
                {
                    return null;
                }

                return JsonConvert.SerializeObject(obj);
            }
            catch (Exception ex)
            {
                Debug.LogError("Convert Error!: " + obj + " exception: " + ex);
                return null;
            }
        }

        public static T ObjectToClass<T>(object obj)
        {
            try
            {
                if (obj == null)
                {
                    return default(T);
                }

                // Values carry over only where JSON member names match members of T. For example,
                // a JObject from StringToObject becomes a typed instance this way. If ObjectToJson
                // returns null, deserializing null throws, and the catch handles it.
                return JsonConvert.DeserializeObject<T>(ObjectToJson(obj));
            }
            catch (Exception ex)
            {
                // The catch serializes obj again just for the log message. If that also fails, the
                // message shows nothing for obj.
                Debug.LogError("Convert Error!: " + ObjectToJson(obj) + " exception: " + ex);
                return default(T);
            }
        }

        public static string DicConvertJson(Dictionary<string, string> data)
        {
            try
            {
                // A null dictionary serializes to the text "null" rather than to a null string.
                return JsonConvert.SerializeObject(data);
            }
            catch (Exception ex)
            {
                Debug.LogError("Convert Error!: " + data + " exception: " + ex);
                return null;
            }
        }


        /// <summary>
        /// 转类对象
        /// </summary>
        /// <typeparam name="T">类型</typeparam>
        /// <param name="jsonStr">json数据</param>
        /// <returns></returns>
        public static T _ConvertClass<T>(string jsonStr)
        {
            try
            {
                if (string.IsNullOrEmpty(jsonStr))
                {
                    return default(T);
                }

                // This variant uses JsonUtility. It fills only public or [SerializeField] fields
                // of [Serializable] types, ignores properties and dictionaries, and cannot read a
                // top-level array. ConvertClass below uses Json.NET instead.
                return JsonUtility.FromJson<T>(jsonStr);
            }
            catch (Exception ex)
            {
                Debug.LogError("Convert Error!: " + jsonStr + " exception: " + ex);
                return default(T);
            }
        }



        /// <summary>
        /// 转类对象
        /// </summary>
        /// <typeparam name="T">类型</typeparam>
        /// <param name="jsonStr">json数据</param>
        /// <returns></returns>
        public static T ConvertClass<T>(this string jsonStr)
        {
            try
            {
                if (string.IsNullOrEmpty(jsonStr))
                {
                    return default(T);
                }

                // As an extension on string, it is called as json.ConvertClass<T>(). Members
                // missing from the JSON keep T's defaults, and extra JSON members are ignored.
                return  JsonConvert.DeserializeObject<T>(jsonStr);
            }
            catch (Exception ex)
            {
                Debug.LogError("Convert Error!: " + jsonStr + " exception: " + ex);
                return default(T);
            }
        }

        /// <summary>
        /// 将对象序列化为JSON格式,并忽略null引用
        /// </summary>
        /// <param name="data">对象实例</param>
        /// <returns>json字符串</returns>
        public static string ConvertJson<T>(this T data)
        {
            try
            {
                if (data == null)
                {
                    return null;
                }

                //忽略null引用
                JsonSerializerSettings jsonSetting = new JsonSerializerSettings();
                // Members that are null are left out. An object whose only member Name is null
                // serializes as {} instead of {"Name":null}.
                jsonSetting.NullValueHandling = NullValueHandling.Ignore;

                return JsonConvert.SerializeObject(data, Newtonsoft.Json.Formatting.None, jsonSetting);
            }
            catch (Exception ex)
            {
                Debug.LogError("Convert Error!:  exception: " + ex);
                return null;
            }
        }
    }
}
