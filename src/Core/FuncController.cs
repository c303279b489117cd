/*
 * Manages authorization functions through one AuthHelper: listing them, creating one only when its
 * name is unused, updating one found by name, deleting one by a numeric id given as text, and
 * linking or unlinking functions with roles and users. Role and user lookups turn link records
 * into full objects and skip links whose target is not found. Create, modify and remove all write
 * into one ExecutionResult held by the instance and return that same object, so each such call
 * overwrites the Status and Message a caller got from the previous one.
 */
using System.Collections.Generic;

using DranoRen.Auth.App.Core.Helpers;
using DranoRen.Auth.IDAL;
using DranoRen.SecurityManager.BO;
using System;

namespace DranoRen.SecurityManager.Core
{
    public class FuncController
    {
        private readonly AuthHelper _authHelper = null;
        /// <summary>
        /// Created once in the constructor and reused by every call; it is never replaced per call.
        /// </summary>
        private ExecutionResult _exeResult = null;

        public FuncController()
        {
            _authHelper = new AuthHelper();
            _exeResult = new ExecutionResult();
        }

        public IList<AuthFunction> GetFuncs()
        {
            return _authHelper.SearchFuncs();
        }

        public ExecutionResult CreateFunc(AuthFunction func)
        {
            // Name is the uniqueness check: a duplicate leaves the store untouched and returns
            // Status false.
            AuthFunction tempFunc = _authHelper.SearchFunc(func.Name);

            if (tempFunc == null)
            {
                func.CreateTime = DateTime.Now;

                _authHelper.InsertFunc(func);

                _exeResult.Status = true;
                _exeResult.Message = "成功创建新功能:" + func.Name;
            }
            else
            {
                _exeResult.Status = false;
                _exeResult.Message = "已存在此功能:" + func.Name;
            }

            return _exeResult;
        }

        public ExecutionResult ModifyFunc(AuthFunction func)
        {
            // The record is found by the incoming Name, so Name acts as the key; of the three
            // copied fields, only Description and ParentFuncId can change the stored values.
            AuthFunction tempFunc = _authHelper.SearchFunc(func.Name);

            if (tempFunc != null)
            {
                tempFunc.Name = func.Name;
                tempFunc.Description = func.Description;
                tempFunc.ParentFuncId = func.ParentFuncId;

                _authHelper.UpdateFunc(tempFunc);

                _exeResult.Status = true;
                _exeResult.Message = "成功更新功能:" + func.Name;
            }
            else
            {
                _exeResult.Status = false;
                _exeResult.Message = "功能:" + func.Name + "不存在!";
            }

            return _exeResult;
        }

        public IList<AuthFunction> GetFuncs(string roleName)
        {
            IList<AuthFunction> funcList = new List<AuthFunction>();

            AuthRole role = _authHelper.SearchRole(roleName);

            // An unknown role name yields an empty list, not null.
            if (role != null)
            {
                IList<AuthFunctionRole> funcRoles = _authHelper.SearchFuncRoles(role.Id);

                AuthFunction func = null;
                foreach (var fr in funcRoles)
                {
                    func = _authHelper.SearchFunc(fr.AuthFunction);

                    if(func != null)
                    {
                        funcList.Add(func);
                    }
                }
            }


            return funcList;
        }

        public ExecutionResult RemoveFunc(string funcId)
        {
            // decimal.Parse throws on null or non-numeric text before any lookup runs: for
            // example, "12" becomes 12, but "abc" raises a FormatException.
            AuthFunction func = _authHelper.SearchFunc(decimal.Parse(funcId));

            if (func != null)
            {
                _authHelper.DeleteFunc(func);

                _exeResult.Status = true;
                _exeResult.Message = "成功移除功能:" + func.Name;
            }
            else
            {
                _exeResult.Status = false;
                _exeResult.Message = "移除功能失败,不能移除空值!";
            }

            return _exeResult;
        }

        public void RemoveFuncRole(AuthFunction fun, AuthRole role)
        {
            // The helper takes the role id first and the function id second, which is the reverse
            // of this method's parameter order.
            _authHelper.DeleteRoleFunc(role.Id, fun.Id);
        }

        public void CreateFuncRole(AuthFunction fun, AuthRole role)
        {
            _authHelper.InsertRoleFunc(role.Id, fun.Id);
        }

        public IList<AuthUser> GetUsers(decimal funcId)
        {
            IList<AuthUser> users = new List<AuthUser>();

            IList<AuthFunctionUser> userList = _authHelper.SearchFuncUsers(funcId);

            AuthUser user;
            foreach (var item in userList)
            {
                user = _authHelper.SearchByUserPK(item.AuthUser);

                if (user != null)
                {
                    users.Add(user);
                }
            }

            return users;
        }

        public void RemoveFuncUser(AuthFunction fun, AuthUser user)
        {
            _authHelper.RemoveFuncUser(fun.Id, user.Id);
        }

        public void CreateFuncUser(AuthFunction fun, AuthUser user)
        {
            _authHelper.CreateFuncUser(fun.Id, user.Id);
        }



   }
}
