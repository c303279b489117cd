/*
 * Exercises RoleController through xUnit facts: a full create, list, fetch, modify and remove
 * cycle, then the refusals for a null role, a blank name, a taken name, and removing or modifying
 * a name that does not exist. Each test builds its own controller and checks both the Status flag
 * and the exact Message text of the result. Any change to message wording in the controller breaks
 * these assertions.
 */
using System.Linq;
using DranoRen.Auth.IDAL;
using DranoRen.SecurityManager.Core;
using Xunit;

namespace DranoRen.SecurityManager.Tests
{
    public class RoleControllerTests : DatabaseTest
    {
        [Fact]
        public void CreatesListsGetsModifiesAndRemovesRoles()
        {
            var controller = new RoleController();

            var result = controller.CreateRole(new AuthRole { Name = "管理员" });
            Assert.True(result.Status);
            Assert.Equal("成功新建角色:管理员", result.Message);
            controller.CreateRole(new AuthRole { Name = "访客" });
            // Roles are expected back in creation order, so the order GetRoles returns is fixed by
            // this test.
            Assert.Equal(new[] { "管理员", "访客" }, controller.GetRoles().Select(r => r.Name));

            // The role is matched by Name alone, and Note is the field updated.
            Assert.True(controller.ModifyRole(new AuthRole { Name = "访客", Note = "只读" }).Status);
            Assert.Equal("只读", controller.GetRole("访客").Note);

            Assert.True(controller.RemoveRole("访客").Status);
            // A removed name makes GetRole return null rather than throw.
            Assert.Null(controller.GetRole("访客"));
            Assert.Equal("管理员", controller.GetRoles().Single().Name);
        }

        [Fact]
        public void CreateRoleRefusesNullRoleAndEmptyName()
        {
            var controller = new RoleController();

            Assert.Equal("角色不能为空!", controller.CreateRole(null).Message);
            // A single space is refused with the name message, so a whitespace-only name counts as
            // empty.
            var result = controller.CreateRole(new AuthRole { Name = " " });
            Assert.False(result.Status);
            Assert.Equal("角色名称不能为空!", result.Message);
            // Neither refused call may leave a role behind.
            Assert.Empty(controller.GetRoles());
        }

        [Fact]
        public void CreateRoleRefusesTakenNameAfterSuccess()
        {
            var controller = new RoleController();
            // A successful create first puts one role in the store, so the refusal below comes
            // from the taken name.
            controller.CreateRole(new AuthRole { Name = "管理员" });

            var result = controller.CreateRole(new AuthRole { Name = "管理员" });

            Assert.False(result.Status);
            Assert.Equal("角色:管理员已存在,不能再创建!", result.Message);
            Assert.Single(controller.GetRoles());
        }

        [Fact]
        public void RemoveRoleRefusesUnknownNameAfterSuccess()
        {
            var controller = new RoleController();
            // The store holds a different role, so the refusal is tied to the unknown name.
            controller.CreateRole(new AuthRole { Name = "管理员" });

            var result = controller.RemoveRole("访客");

            Assert.False(result.Status);
            Assert.Equal("删除角色失败,角色:访客不存在!", result.Message);
        }

        [Fact]
        public void ModifyRoleRefusesUnknownNameAfterSuccess()
        {
            var controller = new RoleController();
            controller.CreateRole(new AuthRole { Name = "管理员" });

            // Modify is refused when no role has this Name, even though the store is not empty.
            var result = controller.ModifyRole(new AuthRole { Name = "访客", Note = "只读" });

            Assert.False(result.Status);
            Assert.Equal("角色:访客不存在!", result.Message);
        }
    }
}
