/*
 * Holds the username and password entered during login setup and records whether that setup was
 * cancelled. By default both strings are empty and the setup is marked as not cancelled.
 */
namespace ScheduledReports.Engine
{
    public class ScheduledTaskLoginDetails
    {
        public ScheduledTaskLoginDetails()
        {
            Username = string.Empty;
            Password = string.Empty;
            IsLoginSetupCancelled = false;
        }

        public string Username { set; get; }
        public string Password { set; get; }
        public bool IsLoginSetupCancelled { set; get; }
    }
}
