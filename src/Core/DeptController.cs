/*
 * Department administration built on AuthHelper: read methods follow link records
 * (department-user, department-role) and resolve each link to its user or department, while write
 * methods insert or delete those links or the departments themselves. Lookups that return null are
 * skipped, so the read methods return an empty list rather than null when nothing matches.
 * RemoveDept, CreateDept and ModifyDept report their outcome through one ExecutionResult held by
 * the controller instance.
 */
using System;
using System.Collections.Generic;
using DranoRen.Auth.App.Core.Helpers;
using DranoRen.Auth.IDAL;
using DranoRen.SecurityManager.BO;

namespace DranoRen.SecurityManager.Core
{
    public class DeptController
    {
        AuthHelper _authHelper;
        /// <summary>
        /// A single ExecutionResult is created per controller and reused: each RemoveDept,
        /// CreateDept or ModifyDept call overwrites its Status and Message and returns the same
        /// object, so a result kept by a caller changes on the next such call.
        /// </summary>
        ExecutionResult _exeResult;

        public DeptController()
        {
            this._authHelper = new AuthHelper();
            this._exeResult = new ExecutionResult();
        }

        /// <summary>
        /// 得到Dept集合,
        /// </summary>
        /// <returns>IList AuthDept</returns>
        public IList<AuthDept> GetDepts()
        {
            return _authHelper.SeachDepts();
        }

        /// <summary>
        /// 得到指定部门的用户
        /// </summary>
        /// <param name="deptId"></param>
        /// <returns></returns>
        public IList<AuthUser> GetUserByDept(decimal deptId)
        {
            IList<AuthUser> lstUsers = new List<AuthUser>();
            // Each AuthDeptUser link is resolved to a user through its AuthUser key; links whose
            // user lookup returns null are left out of the result.
            IList<AuthDeptUser> lstDeptUsers = _authHelper.SeachDeptUsersByDeptId(deptId);
            AuthUser user;
            foreach (AuthDeptUser du in lstDeptUsers)
            {
                user = _authHelper.SearchByUserPK(du.AuthUser);
                if (user != null) { lstUsers.Add(user); }
            }
            return lstUsers;
        }

        /// <summary>
        /// 得到指定用户所在的部门
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public IList<AuthDept> GetDeptByUser(string userId)
        {
            IList<AuthDept> lstDepts = new List<AuthDept>();
            // The string userId is first resolved to a user record because the link lookup takes
            // the user's Id; an unknown userId yields an empty list.
            AuthUser user = _authHelper.SearchUserByUserId(userId);
            if (user != null)
            {
                IList<AuthDeptUser> lstDeptUsers = _authHelper.SeachDeptUsersByUserId(user.Id);
                AuthDept dept;
                foreach (AuthDeptUser du in lstDeptUsers)
                {
                    dept = _authHelper.SeachDept(du.AuthDept);
                    if (dept != null) { lstDepts.Add(dept); }
                }
            }
            return lstDepts;
        }

        /// <summary>
        /// 得到部门集合
        /// </summary>
        /// <param name="roleName"></param>
        /// <returns></returns>
        public IList<AuthDept> GetDepts(string roleName)
        {
            // The role is found by name, then its department-role links are resolved to
            // departments; an unknown role name yields an empty list.
            AuthRole role = _authHelper.SearchRole(roleName);
            IList<AuthDept> lstDepts = new List<AuthDept>();
            if (role != null)
            {
                IList<AuthDeptRole> lstDeptRoles = _authHelper.SearchDeptRolesByRole(role.Id);
                AuthDept dept;
                foreach (AuthDeptRole dr in lstDeptRoles)
                {
                    dept = _authHelper.SeachDept(dr.AuthDept);
                    if (dept != null) { lstDepts.Add(dept); }
                }
            }
            return lstDepts;
        }

        /// <summary>
        /// 删除部门角色
        /// </summary>
        /// <param name="dept">部门</param>
        /// <param name="role">角色</param>
        public void RemoveDeptRole(AuthDept dept, AuthRole role)
        {
            _authHelper.DeleteDeptRole(role.Id, dept.Id);
        }

        /// <summary>
        /// 增加部门角色
        /// </summary>
        /// <param name="dept">部门</param>
        /// <param name="role">角色</param>
        public void CreateDeptRole(AuthDept dept,AuthRole role)
        {
            _authHelper.InsertDeptRole(role.Id, dept.Id);
        }

        /// <summary>
        /// 移除部门用户
        /// </summary>
        /// <param name="dept"></param>
        /// <param name="user"></param>
        public void RemoveDeptUser(AuthDept dept, AuthUser user)
        {
            _authHelper.DeleteDeptUser(user.Id, dept.Id);
        }

        /// <summary>
        /// 为指定部门添加用户
        /// </summary>
        /// <param name="dept"></param>
        /// <param name="user"></param>
        public void CreateDeptUser(AuthDept dept, AuthUser user)
        {
            // Every existing department link of the user is deleted before the new one is added,
            // so afterwards the user belongs only to the given department. Example: a user linked
            // to departments 3 and 5, added to 7, loses both links and gains one to 7.
            IList<AuthDeptUser> lstDeptUsers = _authHelper.SeachDeptUsersByUserId(user.Id);
            //删除
            foreach (AuthDeptUser du in lstDeptUsers)
            {   _authHelper.DeleteDeptUser(du); }
            //再添加
            AuthDeptUser deptUser = _authHelper.SearchDeptUser(user.Id, dept.Id);
            // The insert runs only when no link for this user and department pair is found.
            if (deptUser == null) { _authHelper.InsertDeptUser(user.Id, dept.Id); }
        }

        /// <summary>
        /// 删除部门
        /// </summary>
        /// <param name="dept"></param>
        public ExecutionResult RemoveDept(AuthDept dept)
        {
            _authHelper.DeleteDept(dept);
            // Status is set to true once DeleteDept returns; nothing in this method checks the
            // outcome of the delete.
            _exeResult.Status = true;
            _exeResult.Message = "成功删除此部门！";
            return _exeResult;
        }

        /// <summary>
        /// 创建部门
        /// </summary>
        /// <param name="dept"></param>
        public ExecutionResult CreateDept(AuthDept dept)
        {
            // Department names act as the uniqueness key: a name already found leaves the
            // department uninserted and sets Status false. CreateTime is stamped only on a
            // successful insert.
            AuthDept authDept = _authHelper.SeachDept(dept.Name);
            if (authDept == null)
            {
                dept.CreateTime = DateTime.Now;
                _authHelper.InsertDept(dept);
                _exeResult.Status = true;
                _exeResult.Message = "成功创建新部门:" + dept.Name;
            }
            else
            {
                _exeResult.Status = false;
                _exeResult.Message = "部门:" + dept.Name + "已存在,不能再创建!";
            }
            return _exeResult;
        }

        /// <summary>
        /// 更新部门
        /// </summary>
        /// <param name="dept"></param>
        public ExecutionResult ModifyDept(AuthDept dept)
        {
            // The stored department is located by the incoming Name, and only Name and Note are
            // copied onto it before UpdateDept; other fields of the passed object are not applied.
            // An unmatched name sets Status false without updating.
            AuthDept authDept = _authHelper.SeachDept(dept.Name);
            if (authDept != null)
            {
                authDept.Name = dept.Name;
                authDept.Note = dept.Note;
                _authHelper.UpdateDept(authDept);
                _exeResult.Status = true;
                _exeResult.Message = "成功更新部门:" + dept.Name;
            }
            else {
                _exeResult.Status = false;
                _exeResult.Message = "部门:" + dept.Name + "不存在!";            
            }
            return _exeResult;
        }



    }
}
