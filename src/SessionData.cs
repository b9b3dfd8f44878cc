/*
 * Serializable data shapes for JsonUtility: UserItem describes one session entry, and Response<T>
 * wraps a result with status and message that default to "ok".
 */
using System;
using UnityEngine;

[Serializable]
public class UserItem
{
    [SerializeField]
    public int platform;

    [SerializeField]
    public bool online;

    [SerializeField]
    public string ip = string.Empty;

    [SerializeField]
    public string token = string.Empty;
}

[Serializable]
public class Response<T>
{
    [SerializeField]
    public T result;

    [SerializeField]
    public string status = "ok";

    [SerializeField]
    public string message = "ok";
}
