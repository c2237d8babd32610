using System;

namespace Infrastructure.Models
{
    /// <summary>
    /// One row of the operation log. LoginName and RoleName are not stored: the log view fills
    /// them from the user list.
    /// </summary>
    public class Log
    {
        public string Content { get; set; }

        public DateTime OperateTime { get; set; }

        public int UserId { get; set; }

        /// <summary>
        /// 1 when the operation succeeded, 0 when it failed.
        /// </summary>
        public int OperateResult { get; set; }

        public string LoginName { get; set; }

        public string RoleName { get; set; }
    }
}
