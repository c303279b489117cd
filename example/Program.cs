/*
 * Seeds one department, one role and one user through the controllers and prints each result's
 * Message. It then puts the user in the department and gives it the role. Finally it opens a
 * window whose DockPanel gets three documents, listing the names of all users, roles and
 * departments as they are read when the window loads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DranoRen.Auth.IDAL;
using DranoRen.SecurityManager;
using DranoRen.SecurityManager.Core;
using DranoRen.WinformUI.Docking;

namespace Example
{
    /// <summary>
    /// 示例：通过各控制器建部门、角色、用户并关联，再在主窗口的 DockPanel 中用 DockContentEx 列出它们。
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Windows Forms needs the UI thread to run in a single-threaded apartment.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            var users = new UserController();
            var roles = new RoleController();
            var depts = new DeptController();

            Console.WriteLine(depts.CreateDept(new AuthDept { Name = "销售部" }).Message);
            Console.WriteLine(roles.CreateRole(new AuthRole { Name = "销售员" }).Message);
            Console.WriteLine(users.CreateNewUser(new AuthUser { UserId = "001", Name = "张三", Password = "123", ComfirmPassword = "123" }).Message);

            var user = users.GetUser("001");
            // The department is looked up by name, not taken from CreateDept, so a department
            // already stored from an earlier run is still found even when the create is refused;
            // First throws if no department has this name.
            depts.CreateDeptUser(depts.GetDepts().First(d => d.Name == "销售部"), user);
            users.BindingRoleToUser(user, roles.GetRole("销售员"));

            var form = new Form { Text = "Security", Width = 640, Height = 480 };
            var panel = new DockPanel { Dock = DockStyle.Fill };
            form.Controls.Add(panel);
            // The lists are read in Load, after every setup call above has run, so they show the
            // linked rows as stored.
            form.Load += (sender, e) =>
            {
                ShowList(panel, "用户", users.GetUsers().Select(u => u.Name));
                ShowList(panel, "角色", roles.GetRoles().Select(r => r.Name));
                ShowList(panel, "部门", depts.GetDepts().Select(d => d.Name));
            };
            Application.Run(form);
        }

        private static void ShowList(DockPanel panel, string title, IEnumerable<string> names)
        {
            var list = new ListBox { Dock = DockStyle.Fill };
            // ListBox item collections take object[], so the names are converted to an object
            // array rather than a string array.
            list.Items.AddRange(names.ToArray<object>());
            var document = new DockContentEx { Text = title };
            document.Controls.Add(list);
            document.Show(panel);
        }
    }
}
