/*
 * Tests department and function maintenance through DeptController and FuncController against the
 * emptied database. The tests check the Status flag and the exact Message text of each result, and
 * they read the stored rows back after each change.
 */
using System.Linq;
using DranoRen.Auth.IDAL;
using DranoRen.SecurityManager.Core;
using Xunit;

namespace DranoRen.SecurityManager.Tests
{
    public class DeptAndFuncControllerTests : DatabaseTest
    {
        [Fact]
        public void CreatesListsModifiesAndRemovesDepts()
        {
            var controller = new DeptController();

            Assert.Equal("成功创建新部门:销售部", controller.CreateDept(new AuthDept { Name = "销售部" }).Message);
            controller.CreateDept(new AuthDept { Name = "技术部" });
            // Departments come back in creation order, so the first created, 销售部, is listed before
            // 技术部.
            Assert.Equal(new[] { "销售部", "技术部" }, controller.GetDepts().Select(d => d.Name));

            // The object passed has only Name and Note, yet the stored 技术部 row gets the new note,
            // so the change is matched by name rather than by Id.
            Assert.True(controller.ModifyDept(new AuthDept { Name = "技术部", Note = "研发" }).Status);
            // Last is 技术部 because the list keeps creation order.
            var dept = controller.GetDepts().Last();
            Assert.Equal("研发", dept.Note);

            Assert.True(controller.RemoveDept(dept).Status);
            Assert.Equal("销售部", controller.GetDepts().Single().Name);
        }

        [Fact]
        public void CreateDeptRefusesTakenName()
        {
            var controller = new DeptController();
            controller.CreateDept(new AuthDept { Name = "销售部" });

            var result = controller.CreateDept(new AuthDept { Name = "销售部" });

            Assert.False(result.Status);
            Assert.Equal("部门:销售部已存在,不能再创建!", result.Message);
            // The refused create must leave the table holding one row, not two with the same name.
            Assert.Single(controller.GetDepts());
        }

        [Fact]
        public void CreatesListsModifiesAndRemovesFuncs()
        {
            var controller = new FuncController();

            Assert.Equal("成功创建新功能:系统", controller.CreateFunc(new AuthFunction { Name = "系统" }).Message);
            var parent = controller.GetFuncs().Single();
            controller.CreateFunc(new AuthFunction { Name = "用户管理" });

            // This change is also matched by name. It sets 用户管理's parent to the Id of the 系统 row
            // read back above.
            Assert.True(controller.ModifyFunc(new AuthFunction { Name = "用户管理", Description = "用户", ParentFuncId = parent.Id }).Status);
            var func = controller.GetFuncs().Last();
            Assert.Equal("用户", func.Description);
            Assert.Equal(parent.Id, func.ParentFuncId);

            // RemoveFunc takes the Id as a string, so the numeric Id is converted before the call.
            Assert.Equal("成功移除功能:用户管理", controller.RemoveFunc(func.Id.ToString()).Message);
            Assert.Equal("系统", controller.GetFuncs().Single().Name);
        }

        [Fact]
        public void CreateFuncRefusesTakenNameAndRemoveFuncUnknownId()
        {
            var controller = new FuncController();
            controller.CreateFunc(new AuthFunction { Name = "系统" });

            Assert.Equal("已存在此功能:系统", controller.CreateFunc(new AuthFunction { Name = "系统" }).Message);
            // No function has Id 99 here: the table was just emptied and only one row was added.
            // The remove fails with the message about an empty value.
            var result = controller.RemoveFunc("99");
            Assert.False(result.Status);
            Assert.Equal("移除功能失败,不能移除空值!", result.Message);
            Assert.Single(controller.GetFuncs());
        }

        [Fact]
        public void ModifyFuncRefusesUnknownNameAfterSuccess()
        {
            var controller = new FuncController();
            controller.CreateFunc(new AuthFunction { Name = "系统" });

            // The name is unknown even though another function exists, so the change is refused
            // instead of touching the stored row.
            var result = controller.ModifyFunc(new AuthFunction { Name = "用户管理" });

            Assert.False(result.Status);
            Assert.Equal("功能:用户管理不存在!", result.Message);
        }
    }
}
