// 替身：代替制造商的 Auth 库（无法获得）中的 AuthHelper，只含本项目调用的成员；
// 数据存放在配置文件中连接字符串 Auth 所指的 PostgreSQL 数据库（表见 db/schema.sql）。
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using Dapper;
using DranoRen.Auth.IDAL;
using Npgsql;

namespace DranoRen.Auth.App.Core.Helpers
{
    /// <summary>
    /// 用户、部门、角色、功能及其关联的数据访问。单个查询找不到时返回 null，列表查询找不到时返回空列表。
    /// </summary>
    public class AuthHelper
    {
        private const string UserColumns = "UserId,Name,Password,ComfirmPassword,IdentityCard,MobilePhone,OfficeTelphone,Position,EMail,Address,IsExpire,CreateTime";
        private const string DeptColumns = "Name,Note,CreateTime";
        private const string RoleColumns = "Name,Note,CreateTime";
        private const string FuncColumns = "Name,Description,ParentFuncId,CreateTime";

        private readonly string _connectionString;

        public AuthHelper()
        {
            _connectionString = ConfigurationManager.ConnectionStrings["Auth"].ConnectionString;
        }

        private IList<T> Query<T>(string sql, object param = null)
        {
            using (var connection = new NpgsqlConnection(_connectionString))
            {
                return connection.Query<T>(sql, param).ToList();
            }
        }

        private void Execute(string sql, object param)
        {
            using (var connection = new NpgsqlConnection(_connectionString))
            {
                connection.Execute(sql, param);
            }
        }

        private void Insert(string table, string columns, object entity)
        {
            Execute("insert into " + table + " (" + columns + ") values (@" + columns.Replace(",", ",@") + ")", entity);
        }

        private void Update(string table, string columns, object entity)
        {
            Execute("update " + table + " set " + string.Join(",", columns.Split(',').Select(c => c + "=@" + c)) + " where id=@Id", entity);
        }

        #region 用户

        public IList<AuthUser> SearchUsers()
        {
            return Query<AuthUser>("select * from authuser order by id");
        }

        public AuthUser SearchUser(string name)
        {
            return Query<AuthUser>("select * from authuser where name=@name order by id", new { name }).FirstOrDefault();
        }

        public AuthUser SearchUserByUserId(string userId)
        {
            return Query<AuthUser>("select * from authuser where userid=@userId order by id", new { userId }).FirstOrDefault();
        }

        public AuthUser SearchByUserPK(decimal id)
        {
            return Query<AuthUser>("select * from authuser where id=@id", new { id }).FirstOrDefault();
        }

        public void InsertUser(AuthUser user)
        {
            Insert("authuser", UserColumns, user);
        }

        public void UpdateUser(AuthUser user)
        {
            Update("authuser", UserColumns, user);
        }

        public void DeleteUser(AuthUser user)
        {
            Execute("delete from authuser where id=@Id", user);
        }

        #endregion

        #region 部门

        public IList<AuthDept> SeachDepts()
        {
            return Query<AuthDept>("select * from authdept order by id");
        }

        public AuthDept SeachDept(string name)
        {
            return Query<AuthDept>("select * from authdept where name=@name order by id", new { name }).FirstOrDefault();
        }

        public AuthDept SeachDept(decimal id)
        {
            return Query<AuthDept>("select * from authdept where id=@id", new { id }).FirstOrDefault();
        }

        public void InsertDept(AuthDept dept)
        {
            Insert("authdept", DeptColumns, dept);
        }

        public void UpdateDept(AuthDept dept)
        {
            Update("authdept", DeptColumns, dept);
        }

        public void DeleteDept(AuthDept dept)
        {
            Execute("delete from authdept where id=@Id", dept);
        }

        #endregion

        #region 角色

        public IList<AuthRole> SearchRoles()
        {
            return Query<AuthRole>("select * from authrole order by id");
        }

        public AuthRole SearchRole(string name)
        {
            return Query<AuthRole>("select * from authrole where name=@name order by id", new { name }).FirstOrDefault();
        }

        public AuthRole SearchRole(decimal id)
        {
            return Query<AuthRole>("select * from authrole where id=@id", new { id }).FirstOrDefault();
        }

        public void InsertRole(AuthRole role)
        {
            Insert("authrole", RoleColumns, role);
        }

        public void UpdateRole(AuthRole role)
        {
            Update("authrole", RoleColumns, role);
        }

        public void DeleteRole(AuthRole role)
        {
            Execute("delete from authrole where id=@Id", role);
        }

        #endregion

        #region 功能

        public IList<AuthFunction> SearchFuncs()
        {
            return Query<AuthFunction>("select * from authfunction order by id");
        }

        public AuthFunction SearchFunc(string name)
        {
            return Query<AuthFunction>("select * from authfunction where name=@name order by id", new { name }).FirstOrDefault();
        }

        public AuthFunction SearchFunc(decimal id)
        {
            return Query<AuthFunction>("select * from authfunction where id=@id", new { id }).FirstOrDefault();
        }

        public void InsertFunc(AuthFunction func)
        {
            Insert("authfunction", FuncColumns, func);
        }

        public void UpdateFunc(AuthFunction func)
        {
            Update("authfunction", FuncColumns, func);
        }

        public void DeleteFunc(AuthFunction func)
        {
            Execute("delete from authfunction where id=@Id", func);
        }

        #endregion

        #region 部门用户

        public AuthDeptUser SearchDeptUser(decimal userId, decimal deptId)
        {
            return Query<AuthDeptUser>("select * from authdeptuser where authuser=@userId and authdept=@deptId", new { userId, deptId }).FirstOrDefault();
        }

        public IList<AuthDeptUser> SeachDeptUsersByDeptId(decimal deptId)
        {
            return Query<AuthDeptUser>("select * from authdeptuser where authdept=@deptId order by authuser", new { deptId });
        }

        public IList<AuthDeptUser> SeachDeptUsersByUserId(decimal userId)
        {
            return Query<AuthDeptUser>("select * from authdeptuser where authuser=@userId order by authdept", new { userId });
        }

        public void InsertDeptUser(decimal userId, decimal deptId)
        {
            Execute("insert into authdeptuser (authuser, authdept) values (@userId, @deptId)", new { userId, deptId });
        }

        public void DeleteDeptUser(decimal userId, decimal deptId)
        {
            Execute("delete from authdeptuser where authuser=@userId and authdept=@deptId", new { userId, deptId });
        }

        public void DeleteDeptUser(AuthDeptUser deptUser)
        {
            DeleteDeptUser(deptUser.AuthUser, deptUser.AuthDept);
        }

        #endregion

        #region 部门角色

        public IList<AuthDeptRole> SearchDeptRolesByDept(decimal deptId)
        {
            return Query<AuthDeptRole>("select * from authdeptrole where authdept=@deptId order by authrole", new { deptId });
        }

        public IList<AuthDeptRole> SearchDeptRolesByRole(decimal roleId)
        {
            return Query<AuthDeptRole>("select * from authdeptrole where authrole=@roleId order by authdept", new { roleId });
        }

        public void InsertDeptRole(decimal roleId, decimal deptId)
        {
            Execute("insert into authdeptrole (authrole, authdept) values (@roleId, @deptId)", new { roleId, deptId });
        }

        public void DeleteDeptRole(decimal roleId, decimal deptId)
        {
            Execute("delete from authdeptrole where authrole=@roleId and authdept=@deptId", new { roleId, deptId });
        }

        #endregion

        #region 角色用户

        public AuthRoleUser SearchRoleUser(decimal roleId, decimal userId)
        {
            return Query<AuthRoleUser>("select * from authroleuser where authrole=@roleId and authuser=@userId", new { roleId, userId }).FirstOrDefault();
        }

        public IList<AuthRoleUser> SearchRoleUsers(decimal roleId)
        {
            return Query<AuthRoleUser>("select * from authroleuser where authrole=@roleId order by authuser", new { roleId });
        }

        public IList<AuthRoleUser> SearchRoleUsersByUserId(decimal userId)
        {
            return Query<AuthRoleUser>("select * from authroleuser where authuser=@userId order by authrole", new { userId });
        }

        public void InsertRoleUser(decimal roleId, decimal userId)
        {
            Execute("insert into authroleuser (authrole, authuser) values (@roleId, @userId)", new { roleId, userId });
        }

        public void DeleteRoleUser(decimal roleId, decimal userId)
        {
            Execute("delete from authroleuser where authrole=@roleId and authuser=@userId", new { roleId, userId });
        }

        #endregion

        #region 功能角色、功能用户

        public IList<AuthFunctionRole> SearchFuncRoles(decimal roleId)
        {
            return Query<AuthFunctionRole>("select * from authfunctionrole where authrole=@roleId order by authfunction", new { roleId });
        }

        public IList<AuthFunctionRole> SearchFuncRoleByFunc(decimal funcId)
        {
            return Query<AuthFunctionRole>("select * from authfunctionrole where authfunction=@funcId order by authrole", new { funcId });
        }

        public void InsertRoleFunc(decimal roleId, decimal funcId)
        {
            Execute("insert into authfunctionrole (authrole, authfunction) values (@roleId, @funcId)", new { roleId, funcId });
        }

        public void DeleteRoleFunc(decimal roleId, decimal funcId)
        {
            Execute("delete from authfunctionrole where authrole=@roleId and authfunction=@funcId", new { roleId, funcId });
        }

        public IList<AuthFunctionUser> SearchFuncUsers(decimal funcId)
        {
            return Query<AuthFunctionUser>("select * from authfunctionuser where authfunction=@funcId order by authuser", new { funcId });
        }

        public void CreateFuncUser(decimal funcId, decimal userId)
        {
            Execute("insert into authfunctionuser (authfunction, authuser) values (@funcId, @userId)", new { funcId, userId });
        }

        public void RemoveFuncUser(decimal funcId, decimal userId)
        {
            Execute("delete from authfunctionuser where authfunction=@funcId and authuser=@userId", new { funcId, userId });
        }

        #endregion
    }
}
