/*
 * Exercises UserController through a full create, list, name search, fetch by UserId, modify and
 * remove cycle, plus the refusals of CreateNewUser and ModifyUser. UserId is the key that the
 * messages call the staff number, and GetUsers with a name argument filters by name. The theory
 * fixes the order in which CreateNewUser checks its fields, and another test fixes that a taken
 * name is reported before a taken staff number. After each refused call the user list is checked
 * as unchanged.
 */
using System.Linq;
using DranoRen.SecurityManager.Core;
using Xunit;

namespace DranoRen.SecurityManager.Tests
{
    public class UserControllerTests : DatabaseTest
    {
        [Fact]
        public void CreatesListsFindsModifiesAndRemovesUsers()
        {
            var controller = new UserController();

            var result = controller.CreateNewUser(NewUser("001", "张三"));
            Assert.True(result.Status);
            Assert.Equal("成功创建新用户:张三", result.Message);
            controller.CreateNewUser(NewUser("002", "李四"));

            Assert.Equal(new[] { "张三", "李四" }, controller.GetUsers().Select(u => u.Name));
            // The name filter returns a sequence, and Single asserts exactly one user matches.
            Assert.Equal("001", controller.GetUsers("张三").Single().UserId);
            // An unknown UserId yields null rather than an exception.
            Assert.Null(controller.GetUser("999"));

            // UserId 001 is kept, so ModifyUser finds the existing user by it and overwrites Name
            // and MobilePhone.
            var changed = NewUser("001", "张三丰");
            changed.MobilePhone = "13800000000";
            Assert.True(controller.ModifyUser(changed).Status);
            var user = controller.GetUser("001");
            Assert.Equal("张三丰", user.Name);
            Assert.Equal("13800000000", user.MobilePhone);

            // RemoveUser takes the user object, while RemoveUserById takes only the id; together
            // they empty the list.
            Assert.True(controller.RemoveUser(user).Status);
            controller.RemoveUserById("002");
            Assert.Empty(controller.GetUsers());
        }

        [Fact]
        public void ModifyUserRefusesUnknownStaffNumber()
        {
            var controller = new UserController();
            controller.CreateNewUser(NewUser("001", "张三"));

            // UserId 002 does not exist, so the update is refused even though the name is new.
            var result = controller.ModifyUser(NewUser("002", "李四"));

            Assert.False(result.Status);
            Assert.Equal("不存在此用户工号!", result.Message);
            Assert.Equal("张三", controller.GetUsers().Single().Name);
        }

        /// <summary>
        /// Each row gives valid values up to the field under test and leaves that field blank or
        /// wrong, so the expected message shows which check runs first. In the first row the empty
        /// name is never reached, because the blank UserId fails before it. The last row passes all
        /// four blank checks and fails only because pw and wp differ.
        /// </summary>
        [Theory]
        [InlineData(" ", "", "", "", "员工工号不能为空!")]
        [InlineData("001", " ", "", "", "员工名姓不能为空!")]
        [InlineData("001", "张三", "", "", "密码不能为空!")]
        [InlineData("001", "张三", "pw", " ", "确认密码不能为空!")]
        [InlineData("001", "张三", "pw", "wp", "密码跟确认密码不一致!")]
        public void CreateNewUserChecksFieldsInOrder(string userId, string name, string password, string confirm, string message)
        {
            var controller = new UserController();
            var user = NewUser(userId, name);
            user.Password = password;
            user.ComfirmPassword = confirm;

            var result = controller.CreateNewUser(user);

            Assert.False(result.Status);
            Assert.Equal(message, result.Message);
            Assert.Empty(controller.GetUsers());
        }

        [Fact]
        public void CreateNewUserRefusesTakenNameBeforeTakenStaffNumber()
        {
            var controller = new UserController();
            controller.CreateNewUser(NewUser("001", "张三"));

            Assert.Equal("已存在此用户名!", controller.CreateNewUser(NewUser("002", "张三")).Message);
            Assert.Equal("已存在此用户工号!", controller.CreateNewUser(NewUser("001", "李四")).Message);
            // With both name and UserId taken, the name message wins, which shows the name check
            // runs first.
            var both = controller.CreateNewUser(NewUser("001", "张三"));
            Assert.False(both.Status);
            Assert.Equal("已存在此用户名!", both.Message);
            Assert.Single(controller.GetUsers());
        }
    }
}
