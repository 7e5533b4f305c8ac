using VELNOZO.CRM.Common;
using Xunit;

namespace VELNOZO.CRM.Common.Tests
{
    // the change-password dialog: forced after an expired log-in, or from the menu
    public class PasswordChangeTests
    {
        [Fact]
        public void ForcedChangeSkipsTheOldPasswordCheckAndTheNewOneMustDifferAndMatch()
        {
            // forced: the stored value need not equal the typed log-in password as text
            Assert.Null(PasswordUtils.CheckNewPassword("stored", "typed", "new1", "new1", false));
            // With true, the stored and typed passwords must match, so this pair is refused.
            Assert.NotNull(PasswordUtils.CheckNewPassword("stored", "typed", "new1", "new1", true));
            Assert.Null(PasswordUtils.CheckNewPassword("old", "old", "new1", "new1", true));
            Assert.NotNull(PasswordUtils.CheckNewPassword("old", "old", "new1", "new2", true));
            // Even when forced, the new password may not equal the old one.
            Assert.NotNull(PasswordUtils.CheckNewPassword("typed", "typed", "typed", "typed", false));
            // An empty new password is refused even when it matches its confirmation.
            Assert.NotNull(PasswordUtils.CheckNewPassword("old", "old", "", "", true));
        }
    }
}
