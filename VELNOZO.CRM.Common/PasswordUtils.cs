namespace VELNOZO.CRM.Common
{
    /// <summary>
    /// Passwords are stored as typed (the change-password dialog and user management write them so).
    /// </summary>
    public static class PasswordUtils
    {
        /// <summary>
        /// The log-in's check of the typed password against the stored one.
        /// </summary>
        public static bool ValidatePassword(string password, string correctHash)
        {
            return password != null && password == correctHash;
        }

        /// <summary>
        /// The change-password dialog's check: null when the new password can be saved, else what to tell the user.
        /// check_old: the current password was typed in the dialog (a forced change after the log-in has checked it).
        /// </summary>
        public static string CheckNewPassword(string current, string typed_old, string new_psw, string confirm, bool check_old)
        {
            if (check_old && typed_old != current)
            {
                return "The current password is not right.";
            }
            if (new_psw.Length == 0 || new_psw != confirm || new_psw == typed_old)
            {
                return "Enter a new password twice, different from the current one.";
            }
            return null;
        }
    }
}
