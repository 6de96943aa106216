/*
 * Shows the login form as a modal dialog and, once it closes, returns the user type that the form
 * has set.
 */
namespace QUADATIA.CustomizeFormat
{
    public static class LogInSystem
    {
        private static LogInForm frmLI;

        /// <summary>
        /// Blocks until the dialog is closed; each call builds a new form, so no result carries
        /// over from a previous login.
        /// </summary>
        public static LogOnUserType ConfirmUserInfomation()
        {
            frmLI = new LogInForm();
            frmLI.ShowDialog();
            return frmLI.UserType;
        }
    }
}
