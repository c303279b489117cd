// 替身：代替制造商的 Auth 库（无法获得）中的实体类，只含本项目调用的成员。
using System;

namespace DranoRen.Auth.IDAL
{
    /// <summary>
    /// 用户。
    /// </summary>
    public class AuthUser
    {
        public decimal Id { get; set; }
        public string UserId { get; set; }
        public string Name { get; set; }
        public string Password { get; set; }
        public string ComfirmPassword { get; set; }
        public string IdentityCard { get; set; }
        public string MobilePhone { get; set; }
        public string OfficeTelphone { get; set; }
        public string Position { get; set; }
        public string EMail { get; set; }
        public string Address { get; set; }
        public bool IsExpire { get; set; }
        public DateTime CreateTime { get; set; }
    }

    /// <summary>
    /// 部门。
    /// </summary>
    public class AuthDept
    {
        public decimal Id { get; set; }
        public string Name { get; set; }
        public string Note { get; set; }
        public DateTime CreateTime { get; set; }
    }

    /// <summary>
    /// 角色。
    /// </summary>
    public class AuthRole
    {
        public decimal Id { get; set; }
        public string Name { get; set; }
        public string Note { get; set; }
        public DateTime CreateTime { get; set; }
    }

    /// <summary>
    /// 功能（菜单）。
    /// </summary>
    public class AuthFunction
    {
        public decimal Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public decimal ParentFuncId { get; set; }
        public DateTime CreateTime { get; set; }
    }

    /// <summary>
    /// 部门与用户的关联。
    /// </summary>
    public class AuthDeptUser
    {
        public decimal AuthDept { get; set; }
        public decimal AuthUser { get; set; }
    }

    /// <summary>
    /// 部门与角色的关联。
    /// </summary>
    public class AuthDeptRole
    {
        public decimal AuthDept { get; set; }
        public decimal AuthRole { get; set; }
    }

    /// <summary>
    /// 角色与用户的关联。
    /// </summary>
    public class AuthRoleUser
    {
        public decimal AuthRole { get; set; }
        public decimal AuthUser { get; set; }
    }

    /// <summary>
    /// 功能与角色的关联。
    /// </summary>
    public class AuthFunctionRole
    {
        public decimal AuthFunction { get; set; }
        public decimal AuthRole { get; set; }
    }

    /// <summary>
    /// 功能与用户的关联。
    /// </summary>
    public class AuthFunctionUser
    {
        public decimal AuthUser { get; set; }
    }
}
