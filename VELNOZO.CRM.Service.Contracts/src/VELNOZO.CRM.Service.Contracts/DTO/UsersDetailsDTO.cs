/*
 * Mirrors one users row field for field. SQLUtils.UserDetailFromRow fills it, keeping the int? and
 * DateTime? members null for NULL columns.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// A row of users: the columns that user management shows and UpdateUsermanagementData writes
    /// </summary>
    public class UsersDetailsDTO
    {
        public int id { get; set; }
        public string fname { get; set; }
        public string lname { get; set; }
        public string shortname { get; set; }
        /// <summary>
        /// phone1, phone2, email and cellphone come out null for a NULL column, while fname, lname
        /// and shortname become empty strings.
        /// </summary>
        public string phone1 { get; set; }
        public string phone2 { get; set; }
        public string email { get; set; }
        public string cellphone { get; set; }
        /// <summary>
        /// This is 0 when the column is NULL, as are usergroup_id and mdiversion, because
        /// UserDetailFromRow maps NULL to 0 for non-nullable ints.
        /// </summary>
        public int cellprovider { get; set; }
        public string sendmsg { get; set; }
        public int usergroup_id { get; set; }
        public string username { get; set; }
        public string password { get; set; }
        public string active { get; set; }
        public int mdiversion { get; set; }
        public int? supervisorId { get; set; }
        public DateTime? payrollStartDate { get; set; }
        public int? operid { get; set; }
        public string operid_str { get; set; }
        public string user_division { get; set; }
        public DateTime? lastLogDate { get; set; }
        public DateTime? DatePswCreated { get; set; }
    }
}
