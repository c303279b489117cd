/*
 * Validates, creates, lists, links and removes users by delegating every lookup and write to one
 * AuthHelper. Department and role members are found by name: the name gives a record, the record's
 * Id gives link rows, and each link's user key gives a user. Each controller creates its helper
 * and a single ExecutionResult once, in the constructor. Every method that returns an
 * ExecutionResult overwrites and returns that same object, so a result from an earlier call
 * changes when the same controller is used again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DranoRen.Auth.IDAL;
using DranoRen.Auth.App.Core.Helpers;
using DranoRen.SecurityManager.BO;

namespace DranoRen.SecurityManager.Core
{
    /// <summary>
    /// 用户相关业务层的实现。
    /// </summary>
    public class UserController
    {
        private AuthHelper _authHelper;
        /// <summary>
        /// Shared by CreateNewUser, RemoveUser, RemoveDeptUser and ModifyUser; each call sets
        /// Status and Message on this one instance instead of creating a new result.
        /// </summary>
        private ExecutionResult _exeResult;

        public UserController() 
        {
            _exeResult = new ExecutionResult();
            _authHelper = new AuthHelper();
        }

        /// <summary>
        /// 创建一个新用户。
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        public ExecutionResult CreateNewUser(AuthUser user)
        {
            // Checks run in a fixed order and the first failure returns its message, so a user
            // with both a blank staff number and a blank name only reports the staff number. A
            // value of spaces counts as empty because it is trimmed first.
            if (user.UserId.Trim().Length == 0)
            {
                _exeResult.Status = false;
                _exeResult.Message = "员工工号不能为空!";
                return _exeResult;
            }
            else if (user.Name.Trim().Length == 0)
            {
                _exeResult.Status = false;
                _exeResult.Message = "员工名姓不能为空!";
                return _exeResult;
            }
            else if (user.Password.Trim().Length == 0)
            {
                _exeResult.Status = false;
                _exeResult.Message = "密码不能为空!";
                return _exeResult;
            }
            else if (user.ComfirmPassword.Trim().Length == 0)
            {
                _exeResult.Status = false;
                _exeResult.Message = "确认密码不能为空!";
                return _exeResult;
            }
            else if (user.Password != user.ComfirmPassword)
            {
                _exeResult.Status = false;
                _exeResult.Message = "密码跟确认密码不一致!";
                return _exeResult;
            }

            // Formatting the current time to whole seconds and parsing it back drops the fraction,
            // so 10:15:30.789 is stored as 10:15:30.
            user.CreateTime = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

            // The insert happens only when neither the name nor the staff number is already
            // present.
            if (_authHelper.SearchUser(user.Name) == null && _authHelper.SearchUserByUserId(user.UserId) == null)
            {
                _authHelper.InsertUser(user);
            }
            else
            {
                // The name is checked before the staff number, so when both are taken the message
                // reports the name.
                if (_authHelper.SearchUser(user.Name) != null)
                {
                    _exeResult.Status = false;
                    _exeResult.Message = "已存在此用户名!";
                    return _exeResult;
                }

                if (_authHelper.SearchUserByUserId(user.UserId) != null)
                {
                    _exeResult.Status = false;
                    _exeResult.Message = "已存在此用户工号!";
                    return _exeResult;
                }
            }

            // Reached only after the insert, because every duplicate case returned above.
            _exeResult.Status = true;
            _exeResult.Message = "成功创建新用户:" + user.Name;
            return _exeResult;
        }

        /// <summary>
        /// 获取所有用户.
        /// </summary>
        /// <returns></returns>
        public IList<AuthUser> GetUsers()
        {
            return _authHelper.SearchUsers();
        }

        /// <summary>
        /// 根据名称获取用户信息。
        /// </summary>
        /// <param name="userName"></param>
        /// <returns></returns>
        public IList<AuthUser> GetUsers(string userName)
        {
            // Loads all users and filters in memory with an exact, case-sensitive match, so "li"
            // does not find "Li". A name with no match gives an empty list.
            var users = _authHelper.SearchUsers();
            return users.Where(v => v.Name.Equals(userName)).ToList();
        }

        /// <summary>
        /// 绑定角色到用户。
        /// </summary>
        /// <param name="user"></param>
        /// <param name="role"></param>
        public void BindingRoleToUser(AuthUser user, AuthRole role)
        {
            // Deletes every existing role link of this user and then inserts one link, so binding
            // replaces roles instead of adding one. Binding the same role again deletes its link
            // and re-creates it.
            var users = _authHelper.SearchRoleUsersByUserId(user.Id);

            if (users.Count > 0)
            {
                foreach (var roleUser in users)
                {
                    _authHelper.DeleteRoleUser(roleUser.AuthRole, user.Id);
                }
            }

            _authHelper.InsertRoleUser(role.Id, user.Id);
        }

        /// <summary>
        /// 获取用户所拥有或分配给此用户的保存角色名集合。
        /// </summary>
        /// <param name="userId">用户Id</param>
        /// <returns></returns>
        public IList<AuthRoleUser> GetUserRoles(decimal userId)
        {
            return _authHelper.SearchRoleUsersByUserId(userId);
        }

        /// <summary>
        /// 获取用户所属部门的关联信息。
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public IList<AuthDeptUser> GetDeptUsers(decimal userId)
        {
            return _authHelper.SeachDeptUsersByUserId(userId);
        }

        /// <summary>
        /// 获取部门用户。
        /// </summary>
        /// <param name="deptName"></param>
        /// <returns></returns>
        public IList<AuthUser> GetUserByDept(string deptName)
        {
            // Starts empty so that an unknown department name returns an empty list, not null.
            IList<AuthUser> userList = new List<AuthUser>();
            var dept = _authHelper.SeachDept(deptName);

            if (dept != null)
            {
                var deptUsers = _authHelper.SeachDeptUsersByDeptId(dept.Id);

                foreach (var du in deptUsers)
                {
                    // Each link row carries the user's primary key. A link whose user lookup
                    // returns null is skipped.
                    var user = _authHelper.SearchByUserPK(du.AuthUser);
                    if (user != null)
                    {
                        userList.Add(user);
                    }
                }
            }
            
            return userList;
        }

        /// <summary>
        /// 获取角色用户。
        /// </summary>
        /// <param name="roleName"></param>
        /// <returns></returns>
        public IList<AuthUser> GetUserByRole(string roleName)
        {
            // Same pattern as GetUserByDept, but through role links. An unknown role name gives an
            // empty list.
            IList<AuthUser> userList = new List<AuthUser>();
            var role = _authHelper.SearchRole(roleName);

            if (role != null)
            {
                var roleUsers = _authHelper.SearchRoleUsers(role.Id);
                
                foreach (var ru in roleUsers)
                {
                   var user = _authHelper.SearchByUserPK(ru.AuthUser);
                   if (user != null)
                   {
                       userList.Add(user);
                   }
                }
            }

            return userList;
        }

        /// <summary>
        /// 移除某个用户。
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        public ExecutionResult RemoveUser(AuthUser user)
        {
            // Status is set to true without checking any outcome of the delete, and the message
            // uses the name on the passed-in object.
            _authHelper.DeleteUser(user);

            _exeResult.Status = true;
            _exeResult.Message = "成功删除用户:" + user.Name;

            return _exeResult;
        }

        /// <summary>
        /// 从部门中移除此用户。
        /// </summary>
        /// <param name="user"></param>
        /// <param name="dept"></param>
        /// <returns></returns>
        public ExecutionResult RemoveDeptUser(AuthUser user, AuthDept dept)
        {
            // Finds the link by the user's and the department's Ids. When no link exists nothing
            // is deleted, but success is still reported below.
            var deptUser = _authHelper.SearchDeptUser(user.Id, dept.Id);

            //权限删除相关数据.
            if (deptUser != null)       
                _authHelper.DeleteDeptUser(deptUser.AuthUser, deptUser.AuthDept);

            _exeResult.Status = true;
            _exeResult.Message = "成功从部门:" + dept.Name + "移除用户!";

            return _exeResult;
        }

        /// <summary>
        /// 根据用户Id移除用户信息。
        /// </summary>
        /// <param name="userId"></param>
        public void RemoveUserById(string userId)
        {
            // An unknown staff number is ignored silently, and no result is returned to tell the
            // caller.
            var user = _authHelper.SearchUserByUserId(userId);

            if (user != null)
            {
                _authHelper.DeleteUser(user);
            }
        }

        /// <summary>
        /// 修改某个用户。
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        public ExecutionResult ModifyUser(AuthUser user)
        {
            // The record is looked up by staff number, so the staff number itself cannot be
            // changed here; an unknown staff number changes nothing and Status is false.
            var oldUser = _authHelper.SearchUserByUserId(user.UserId);
            if (oldUser == null)
            {
                _exeResult.Status = false;
                _exeResult.Message = "不存在此用户工号!";
                return _exeResult;
            }

            // Only the fields listed here are copied onto the stored record, so the others, such
            // as UserId and CreateTime, keep their stored values. None of CreateNewUser's checks
            // run here, so blank or mismatched passwords and a name another user already has are
            // written as given.
            oldUser.IdentityCard = user.IdentityCard;
            oldUser.IsExpire = user.IsExpire;
            oldUser.MobilePhone = user.MobilePhone;
            oldUser.Name = user.Name;
            oldUser.OfficeTelphone = user.OfficeTelphone;
            oldUser.Password = user.Password;
            oldUser.Position = user.Position;
            oldUser.EMail = user.EMail;
            oldUser.ComfirmPassword = user.ComfirmPassword;
            oldUser.Address = user.Address;

            _authHelper.UpdateUser(oldUser);

            _exeResult.Status = true;
            // The message uses the new name from the argument, so after a rename it shows the new
            // value.
            _exeResult.Message = "成功更新用户:" + user.Name + "信息!";

            return _exeResult;
        }

        /// <summary>
        /// 获取单个用户
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public AuthUser GetUser(string userId)
        {
            // Returns the helper's result directly; the other methods in this class treat null
            // from this lookup as an unknown staff number.
            return _authHelper.SearchUserByUserId(userId);
        }
    }
}
