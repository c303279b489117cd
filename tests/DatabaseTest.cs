/*
 * Base class for the tests that touch the database. xUnit builds a new test class instance for
 * each test, so the constructor empties all nine tables before every test. Restart identity sets
 * their id sequences back to the start. The helpers create one entity through its controller and
 * then read the stored row back, so a test gets the Id the database assigned. Parallel runs are
 * turned off for the assembly because all tests share and truncate the same database.
 */
using System.Configuration;
using System.Linq;
using DranoRen.Auth.IDAL;
using DranoRen.SecurityManager.Core;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DranoRen.SecurityManager.Tests
{
    /// <summary>
    /// 每个测试之前清空测试库的所有表。
    /// </summary>
    public abstract class DatabaseTest
    {
        protected DatabaseTest()
        {
            // Uses the same Auth connection string as the data access code, so tests run against
            // whatever database the config names.
            using (var connection = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["Auth"].ConnectionString))
            using (var command = new NpgsqlCommand("truncate authuser, authdept, authrole, authfunction, authdeptuser, authdeptrole, authroleuser, authfunctionrole, authfunctionuser restart identity", connection))
            {
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        protected static AuthUser NewUser(string userId, string name)
        {
            return new AuthUser { UserId = userId, Name = name, Password = "pw", ComfirmPassword = "pw" };
        }

        /// <summary>
        /// The user is read back by UserId with a fresh controller, so the caller holds the stored
        /// row with its database Id.
        /// </summary>
        protected static AuthUser CreateUser(string userId, string name)
        {
            new UserController().CreateNewUser(NewUser(userId, name));
            return new UserController().GetUser(userId);
        }

        protected static AuthRole CreateRole(string name)
        {
            new RoleController().CreateRole(new AuthRole { Name = name });
            return new RoleController().GetRole(name);
        }

        protected static AuthDept CreateDept(string name)
        {
            new DeptController().CreateDept(new AuthDept { Name = name });
            // GetDepts takes no filter here, so the new row is picked out by name; Single throws
            // if the name is missing or stored twice.
            return new DeptController().GetDepts().Single(d => d.Name == name);
        }

        protected static AuthFunction CreateFunc(string name)
        {
            new FuncController().CreateFunc(new AuthFunction { Name = name });
            return new FuncController().GetFuncs().Single(f => f.Name == name);
        }
    }
}
