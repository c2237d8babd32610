namespace Module.People.Models
{
    /// <summary>
    /// 用户验证结果
    /// </summary>
    public enum AuthenticationResult
    {
        /// <summary>
        /// 验证通过
        /// </summary>
        Pass,

        /// <summary>
        /// 密码为空或错误
        /// </summary>
        PWDError,

        /// <summary>
        /// 用户不存在
        /// </summary>
        UserNotExist
    }
}
