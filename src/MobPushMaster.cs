/*
 * Exposes a static Instance assigned in Awake, so the most recently awakened component is the one
 * returned. It holds a mobPushID string and a RegClass type with a RegId field. OnRegIdHandler
 * writes the registration id it receives to the log.
 */
using System.Collections;
using UnityEngine;
using Newtonsoft.Json;

public class MobPushMaster : MonoBehaviour
{
    private static MobPushMaster _instance;

    public string mobPushID = "";

    public static MobPushMaster Instance
    {
        get => _instance;
    }

    private void Awake()
    {
        _instance = this;
    }
    public void Start()
    {

    }
    public class RegClass
    {
        public string RegId;
    }
    private void OnRegIdHandler(string _regId)
    {

        Debug.Log("OnRegIdHandler-regId:" + _regId);
    }
    private void OnDemoReqHandler(bool isSuccess)
    {
    }
    private void OnAliasHandler(int action, string alias, int operation, int errorCode)
    {
    }
    private void OnTagsHandler(int action, string[] tags, int operation, int errorCode)
    {
    }
    private void OnNitifyHandler(int action, Hashtable resulte)
    {
    }

    public void PushLocalNotify(string title, string content)
    {
    }
}
