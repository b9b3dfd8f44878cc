using UnityEngine;

/// <summary>
/// API内部错误联合体
/// </summary>
public enum API_ERROR : byte
{
    /// <summary>
    /// Stored as a byte. The values after 0 are implicit, so inserting or reordering a member
    /// shifts every later code.
    /// </summary>
    PTE_SUCCEED = 0, //成功
    PTE_DATABASE_EXCEPTION, //数据库异常
    PTE_APPID_NOT_PROVIDED, //没有提供AppID
    PTE_APPID_IS_ILLEGAL, //AppID非法
    PTE_SECRET_NOT_READY, //密钥未准备好
    PTE_PACKET_IS_ILLEGAL, //数据包格式非法
    PTE_PHONE_NUMBER_REQUIRED, //手机号码缺失
    PTE_SEND_VERIFYCODE_FAILED, //验证码发送失败
    PTE_CODE_SEND_FREQUENTLY, //验证码发送过于频繁
    PTE_INVALID_PHONE_NUMBER, //无效的手机号码
    PTE_INVALID_PASSWORD_FORMAT, //密码格式不正确
    PTE_REGISTER_VERIFYCODE_REQUIRED, //注册需要字段缺失
    PTE_VERIFYCODE_NOT_SENT, //验证码未发送
    PTE_VERIFYCODE_NOT_COMPARE, //验证码不匹配
    PTE_VERIFYCODE_WAS_EXPIRED, //验证码过期
    PTE_REGISTER_FAILED, //注册失败
    PTE_LOGIN_FAILED, //登陆失败
    PTE_NOT_IMPLEMENTATION, //接口未实现
    PTE_UNKNOWN_DISK_ID, //未知网络储存空间类型
    PTE_LOGIN_TIMEOUT, //登陆超时
    PTE_UNKNOWN_FILE_ID, // 文件不存在
    PTE_WRITE_FILE_ERROR, //写入文件错误
    PTE_WRITE_THUMBNAIL_FILE_ERROR, //写入文件错误
    PTE_FILE_SIZE_EXCEEDED, //文件大小超过限制
    PTE_COMPONENT_NAME_REQUIRED, //缺少组件名称
    PTE_SQL_ERROR, //数据库错误
    PTE_NETWORK_EXCEPTION, //网络请求异常
    PTE_FILE_NAME_REQUIRED, //缺少字段
};
