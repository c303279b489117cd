/*
 * Answers role queries and performs role changes by delegating every lookup and write to an
 * AuthHelper created once per controller. The query methods turn link records (function-role,
 * department-role, user-role) into AuthRole objects by calling SearchRole for each link. They skip
 * links whose role is not found, and they return an empty list, not null, when the function,
 * department or user they start from is not found. Create, modify and remove write Status and
 * Message into one ExecutionResult owned by the controller and return that same object. A result
 * kept from one call therefore changes when the next such call runs.
 */
using System;
using System.Collections.Generic;
using DranoRen.Auth.IDAL;
using DranoRen.Auth.App.Core.Helpers;
using DranoRen.SecurityManager.BO;

namespace DranoRen.SecurityManager.Core
{
    public class RoleController
    {
        readonly AuthHelper _authHelper;
        ExecutionResult _exeResult;

        public RoleController()
        {
            _authHelper = new AuthHelper();
            _exeResult = new ExecutionResult();
        }

        public IList<AuthRole> GetRoles()
        {
            return _authHelper.SearchRoles();
        }

        /// <summary>
        /// 获取拥有某一菜单的角色集合
        /// </summary>
        /// <param name="funcName">菜单名称</param>
        /// <returns></returns>
        public IList<AuthRole> GetRoles(string funcName)
        {
            IList<AuthRole> roleList = new List<AuthRole>();
            AuthFunction func = _authHelper.SearchFunc(funcName);
            if (func != null)
            {
                IList<AuthFunctionRole> funcRoleList = _authHelper.SearchFuncRoleByFunc(func.Id);
                foreach(AuthFunctionRole funcRole in funcRoleList)
                {
                    // Nothing removes duplicates here, so a role that appears in two links is
                    // added to the list twice.
                    AuthRole role = _authHelper.SearchRole(funcRole.AuthRole);
                    if(role!=null)
                        roleList.Add(role);
                }
            }
            return roleList;
        }

        public IList<AuthRole> GetRoleByDept(string deptId)
        {
            IList<AuthRole> roleList = new List<AuthRole>();
            // deptId must parse as a decimal, so "12" becomes 12m. A null or non-numeric value
            // throws from decimal.Parse before any lookup, whereas the name-based methods return
            // an empty list instead.
            IList<AuthDeptRole> deptRoleList = _authHelper.SearchDeptRolesByDept(decimal.Parse(deptId));
            foreach (AuthDeptRole deptRole in deptRoleList)
            {
                AuthRole role = _authHelper.SearchRole(deptRole.AuthRole);
                if (role != null)
                {
                    roleList.Add(role);
                }
            }
            return roleList;
        }

        public IList<AuthRole> GetRoleByDeptName(string deptName)
        {
            IList<AuthRole> roleList = new List<AuthRole>();
            // Unlike GetRoleByDept, the department is first looked up by name and its Id is
            // reused, so an unknown name gives an empty list instead of an exception.
            AuthDept dept = _authHelper.SeachDept(deptName);
            if (dept != null)
            {
                IList<AuthDeptRole> deptRoleList = _authHelper.SearchDeptRolesByDept(dept.Id);
                foreach (AuthDeptRole deptRole in deptRoleList)
                {
                    AuthRole role = _authHelper.SearchRole(deptRole.AuthRole);
                    if (role != null)
                    {
                        roleList.Add(role);
                    }
                }
            }
            return roleList;
        }

        public IList<AuthRole> GetRoleByUser(string userId)
        {
            IList<AuthRole> roleList = new List<AuthRole>();
            // The string userId only locates the user; the role-user links are then fetched with
            // that user's Id property.
            AuthUser user = _authHelper.SearchUserByUserId(userId);
            if (user != null)
            {
                IList<AuthRoleUser> roleUserList = _authHelper.SearchRoleUsersByUserId(user.Id);
                foreach (AuthRoleUser roleUser in roleUserList)
                {
                    AuthRole role = _authHelper.SearchRole(roleUser.AuthRole);
                    if (role != null)
                    {
                        roleList.Add(role);
                    }
                }
            }
            return roleList;
        }

        public AuthRole GetRole(string name)
        {
            return _authHelper.SearchRole(name);
        }

        /// <summary>
        /// 删除角色
        /// </summary>
        /// <param name="name">角色名称</param>
        /// <returns></returns>
        public ExecutionResult RemoveRole(string name)
        {
            AuthRole role = _authHelper.SearchRole(name);
            // If no role has this name, nothing is deleted and Status is false.
            if (role != null)
            {
                _authHelper.DeleteRole(role);
                _exeResult.Status = true;
                _exeResult.Message = "成功删除角色:" + name;
            }
            else
            {
                _exeResult.Status = false;
                _exeResult.Message = "删除角色失败,角色:" + name + "不存在!";
            }

            return _exeResult;
        }

        public void RemoveUserRole(AuthRole role,AuthUser user)
        {
            // If either argument is null this silently does nothing; only the two Ids are used to
            // find the link to delete.
            if (role != null && user != null)
            {
                _authHelper.DeleteRoleUser(role.Id, user.Id);
            }
        }

        public void InsertUserRole(AuthRole role, AuthUser user)
        {
            if (role != null && user != null)
            {
                // Checking for an existing link first keeps each role-user pair unique: calling
                // this twice with the same pair inserts one link.
                AuthRoleUser roleUser = _authHelper.SearchRoleUser(role.Id, user.Id);
                if (roleUser == null)
                {
                    _authHelper.InsertRoleUser(role.Id, user.Id);
                }
            }
        }

        public void DeleteTest()
        {
            _authHelper.DeleteRoleUser(13, 5);
        }

        /// <summary>
        /// 创建角色
        /// </summary>
        /// <param name="role">角色实例</param>
        /// <returns></returns>
        public ExecutionResult CreateRole(AuthRole role)
        {
            // This null check must come before role.Name is read below.
            if (role == null)
            {
                _exeResult.Status = false;
                _exeResult.Message = "角色不能为空!";

                return _exeResult;
            }

            // Whitespace-only names count as empty: "  " trims to length 0 and is rejected without
            // any lookup or insert.
            if (role.Name.Trim().Length == 0)
            {
                _exeResult.Status = false;
                _exeResult.Message = "角色名称不能为空!";

                return _exeResult;
            }

            AuthRole oRole = _authHelper.SearchRole(role.Name);
            // A role whose name already exists is not inserted, and Status is false.
            if (oRole == null)
            {
                // CreateTime is stamped here with local time, overwriting any value the caller
                // set.
                role.CreateTime = DateTime.Now;
                _authHelper.InsertRole(role);
                _exeResult.Status = true;
                _exeResult.Message = "成功新建角色:" + role.Name;
            }
            else
            {
                _exeResult.Status = false;
                _exeResult.Message = "角色:" + role.Name + "已存在,不能再创建!";
            }
            return _exeResult;
        }

        /// <summary>
        /// 修改角色
        /// </summary>
        /// <param name="role">角色实例</param>
        /// <returns></returns>
        public ExecutionResult ModifyRole(AuthRole role)
        {
            // The existing role is found by the incoming name, so a role cannot be renamed here.
            // Note is the field that takes a new value, and Name receives the value that was used
            // to find the role.
            AuthRole oRole = _authHelper.SearchRole(role.Name);
            if (oRole != null)
            {
                oRole.Name = role.Name;
                oRole.Note = role.Note;
                _authHelper.UpdateRole(oRole);
                _exeResult.Status = true;
                _exeResult.Message = "成功更新角色:" + role.Name;
            }
            else
            {
                _exeResult.Status = false;
                _exeResult.Message = "角色:" + role.Name + "不存在!";
            }
            return _exeResult;
        }

    }

}
