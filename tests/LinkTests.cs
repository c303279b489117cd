/*
 * Tests the links among users, roles, departments and functions. Each test creates rows through
 * the base helpers and links them through the controllers. It then checks the lookups from both
 * sides, by Id or by name, and checks that unlinking empties them. The tests also fix several
 * rules. Binding a role to a user replaces the user's earlier role. Adding a user to a department
 * moves the user out of the old one. A repeated role link is listed once. Removing a row leaves
 * its link rows, but the lookups that return the linked rows skip the removed ones.
 */
using System.Linq;
using DranoRen.Auth.IDAL;
using DranoRen.SecurityManager.Core;
using Xunit;

namespace DranoRen.SecurityManager.Tests
{
    /// <summary>
    /// 用户、角色、部门、功能之间的关联。先建一个多余的对象，使两边的 Id 不同，参数顺序错了就会被发现。
    /// </summary>
    public class LinkTests : DatabaseTest
    {
        [Fact]
        public void LinksUsersAndRoles()
        {
            // 王五 takes the first user Id, so 张三 gets the second while 管理员 gets the first role Id;
            // a swapped argument would link the wrong rows.
            CreateUser("000", "王五");
            var user = CreateUser("001", "张三");
            var admin = CreateRole("管理员");
            var users = new UserController();
            var roles = new RoleController();

            users.BindingRoleToUser(user, admin);
            // GetUserRoles returns the raw link rows for a user Id, so the role side is compared
            // as an Id.
            Assert.Equal(admin.Id, users.GetUserRoles(user.Id).Single().AuthRole);
            Assert.Equal("张三", users.GetUserByRole("管理员").Single().Name);

            var guest = CreateRole("访客");
            roles.InsertUserRole(guest, user);
            // Linking the same role twice adds no second 访客 to what GetRoleByUser returns below.
            roles.InsertUserRole(guest, user);
            // Roles are listed in role Id order: 管理员 was created first, then 访客.
            Assert.Equal(new[] { "管理员", "访客" }, roles.GetRoleByUser("001").Select(r => r.Name));

            roles.RemoveUserRole(admin, user);
            Assert.Equal("访客", roles.GetRoleByUser("001").Single().Name);

            // Ids 13 and 5 belong to no stored role or user; this makes a link to rows that do not
            // exist.
            roles.InsertUserRole(new AuthRole { Id = 13 }, new AuthUser { Id = 5 });
            // The test expects DeleteTest to leave no role link for user Id 5 afterwards.
            roles.DeleteTest();
            Assert.Empty(users.GetUserRoles(5));
        }

        [Fact]
        public void BindingRoleToUserLeavesOnlyTheNewRole()
        {
            var user = CreateUser("001", "张三");
            var users = new UserController();
            users.BindingRoleToUser(user, CreateRole("管理员"));
            // Binding a second role replaces the first instead of adding to it.
            users.BindingRoleToUser(user, CreateRole("访客"));

            Assert.Equal("访客", new RoleController().GetRoleByUser("001").Single().Name);
        }

        [Fact]
        public void LinksUsersAndDepts()
        {
            // Creating 技术部 first gives 销售部 the second department Id while 张三 has the first user
            // Id.
            var other = CreateDept("技术部");
            var dept = CreateDept("销售部");
            var user = CreateUser("001", "张三");
            var depts = new DeptController();
            var users = new UserController();

            depts.CreateDeptUser(dept, user);
            // DeptController looks users up by department Id, while UserController looks them up
            // by department name on the next line.
            Assert.Equal("张三", depts.GetUserByDept(dept.Id).Single().Name);
            Assert.Equal("张三", users.GetUserByDept("销售部").Single().Name);
            Assert.Equal("销售部", depts.GetDeptByUser("001").Single().Name);
            Assert.Equal(dept.Id, users.GetDeptUsers(user.Id).Single().AuthDept);

            // UserController takes the user first and the department second, the reverse of
            // DeptController.RemoveDeptUser below; the message names the department.
            var result = users.RemoveDeptUser(user, dept);
            Assert.Equal("成功从部门:销售部移除用户!", result.Message);
            Assert.Empty(depts.GetDeptByUser("001"));

            depts.CreateDeptUser(other, user);
            depts.RemoveDeptUser(other, user);
            Assert.Empty(users.GetDeptUsers(user.Id));
        }

        [Fact]
        public void CreateDeptUserMovesTheUser()
        {
            var user = CreateUser("001", "张三");
            var depts = new DeptController();
            depts.CreateDeptUser(CreateDept("销售部"), user);
            // Adding the user to a second department moves the user out of 销售部, so each user is in
            // at most one department after these calls.
            depts.CreateDeptUser(CreateDept("技术部"), user);

            Assert.Equal("技术部", depts.GetDeptByUser("001").Single().Name);
            Assert.Empty(new UserController().GetUserByDept("销售部"));
        }

        [Fact]
        public void LinksDeptsAndRoles()
        {
            CreateDept("技术部");
            // 技术部 takes the first department Id, so 销售部 and 销售员 hold different Ids.
            var dept = CreateDept("销售部");
            var role = CreateRole("销售员");
            var depts = new DeptController();
            var roles = new RoleController();

            depts.CreateDeptRole(dept, role);
            // GetDepts with a role name lists the departments linked to that role.
            Assert.Equal("销售部", depts.GetDepts("销售员").Single().Name);
            // GetRoleByDept takes the department Id as a string, while GetRoleByDeptName takes the
            // name.
            Assert.Equal("销售员", roles.GetRoleByDept(dept.Id.ToString()).Single().Name);
            Assert.Equal("销售员", roles.GetRoleByDeptName("销售部").Single().Name);

            depts.RemoveDeptRole(dept, role);
            Assert.Empty(roles.GetRoleByDeptName("销售部"));
            Assert.Empty(depts.GetDepts("销售员"));
        }

        [Fact]
        public void LinksFuncsAndRoles()
        {
            CreateFunc("系统");
            // 系统 takes the first function Id, so 用户管理 and 管理员 hold different Ids.
            var func = CreateFunc("用户管理");
            var role = CreateRole("管理员");
            var funcs = new FuncController();
            var roles = new RoleController();

            funcs.CreateFuncRole(func, role);
            // GetFuncs with a role name lists that role's functions, and GetRoles with a function
            // name lists that function's roles.
            Assert.Equal("用户管理", funcs.GetFuncs("管理员").Single().Name);
            Assert.Equal("管理员", roles.GetRoles("用户管理").Single().Name);

            funcs.RemoveFuncRole(func, role);
            Assert.Empty(funcs.GetFuncs("管理员"));
            Assert.Empty(roles.GetRoles("用户管理"));
        }

        [Fact]
        public void LinksFuncsAndUsers()
        {
            CreateFunc("系统");
            var func = CreateFunc("用户管理");
            var user = CreateUser("001", "张三");
            var funcs = new FuncController();

            funcs.CreateFuncUser(func, user);
            // GetUsers takes a function Id and returns the linked users.
            Assert.Equal("张三", funcs.GetUsers(func.Id).Single().Name);

            funcs.RemoveFuncUser(func, user);
            Assert.Empty(funcs.GetUsers(func.Id));
        }

        [Fact]
        public void LinksToDeletedRowsAreSkipped()
        {
            var user = CreateUser("001", "张三");
            var dept = CreateDept("销售部");
            var role = CreateRole("管理员");
            var func = CreateFunc("用户管理");
            var users = new UserController();
            var depts = new DeptController();
            var roles = new RoleController();
            var funcs = new FuncController();
            depts.CreateDeptUser(dept, user);
            depts.CreateDeptRole(dept, role);
            roles.InsertUserRole(role, user);
            funcs.CreateFuncRole(func, role);
            funcs.CreateFuncUser(func, user);

            users.RemoveUser(user);
            depts.RemoveDept(dept);
            funcs.RemoveFunc(func.Id.ToString());

            // Removing the user leaves its department link row, which GetDeptUsers still returns
            // because it lists raw link rows by Id.
            Assert.Single(users.GetDeptUsers(user.Id));
            Assert.Empty(depts.GetUserByDept(dept.Id));
            // 管理员 still exists, but its only user was removed, so the lookup skips that link and
            // returns nothing.
            Assert.Empty(users.GetUserByRole("管理员"));
            Assert.Empty(funcs.GetUsers(func.Id));
            Assert.Empty(depts.GetDepts("管理员"));
            Assert.Empty(funcs.GetFuncs("管理员"));

            roles.RemoveRole("管理员");
            // The department was removed earlier and the role now is too, so nothing is found
            // through the old department Id.
            Assert.Empty(roles.GetRoleByDept(dept.Id.ToString()));
        }

        [Fact]
        public void UnknownNamesGiveEmptyLists()
        {
            var users = new UserController();
            var roles = new RoleController();

            Assert.Empty(users.GetUserByDept("无"));
            Assert.Empty(users.GetUserByRole("无"));
            Assert.Empty(roles.GetRoles("无"));
            Assert.Empty(roles.GetRoleByDeptName("无"));
            Assert.Empty(roles.GetRoleByUser("无"));
            Assert.Empty(new DeptController().GetDepts("无"));
            Assert.Empty(new DeptController().GetDeptByUser("无"));
            Assert.Empty(new FuncController().GetFuncs("无"));
        }
    }
}
