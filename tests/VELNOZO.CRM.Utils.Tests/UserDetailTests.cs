/*
 * Builds a one-row DataTable with the users columns and passes the row to the private
 * SQLUtils.UserDetailFromRow through reflection. The test then checks that the values land in the
 * matching UsersDetailsDTO fields and that DBNull becomes null.
 */
using System;
using System.Data;
using System.Reflection;
using VELNOZO.CRM.Service.Contracts.DTO;
using Xunit;

namespace VELNOZO.CRM.Utils.Tests
{
    // GetUserDetail: a row of "select * from users" to the details that user management edits and saves
    public class UserDetailTests
    {
        [Fact]
        public void TheUsersColumnsFillTheDetailAndNullsStayNull()
        {
            var dt = new DataTable();
            foreach (string c in new[] { "id", "fname", "lname", "shortname", "phone1", "phone2", "email", "cellphone", "cellprovider", "sendmsg", "usergroup_id",
                "username", "password", "active", "mdiversion", "supervisorId", "payrollStartDate", "operid", "operid_str", "user_division", "lastLogDate", "DatePswCreated" })
                dt.Columns.Add(c, typeof(object));
            // DBNull in phone2, cellphone, payrollStartDate and DatePswCreated covers null
            // handling for text, number and date fields.
            dt.Rows.Add(7, "Ann", "Lee", "AL", "555", DBNull.Value, "a@x", DBNull.Value, 2, "Y", 3, "ann", "pw", "Y", 1, 4, DBNull.Value, 5, "1,2", "GTA",
                new DateTime(2024, 1, 2), DBNull.Value);

            // GetMethod is given no parameter types, so it needs the name to be unique among the
            // non-public static methods.
            var d = (UsersDetailsDTO)typeof(SQLUtils).GetMethod("UserDetailFromRow", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { dt.Rows[0] });

            Assert.Equal(7, d.id);
            Assert.Equal("Lee", d.lname);
            Assert.Null(d.phone2);
            Assert.Equal(2, d.cellprovider);
            Assert.Equal(3, d.usergroup_id);
            Assert.Equal("pw", d.password);
            Assert.Equal(1, d.mdiversion);
            Assert.Equal(4, d.supervisorId);
            Assert.Null(d.payrollStartDate);
            Assert.Equal(5, d.operid);
            Assert.Equal("1,2", d.operid_str);
            Assert.Equal("GTA", d.user_division);
            Assert.Equal(new DateTime(2024, 1, 2), d.lastLogDate);
            Assert.Null(d.DatePswCreated);
        }
    }
}
