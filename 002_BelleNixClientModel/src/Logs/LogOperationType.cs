/*
 * Tells log entries for the Dashboard apart from those for the TeamDashboard.
 */
namespace BelleNix.Client.Model.Logs
{
    public enum LogOperationType
    {
        Dashboard,
        TeamDashboard
    }
}
