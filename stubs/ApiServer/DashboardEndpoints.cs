namespace ApiServer
{
    /// <summary>
    /// Dashboard statistics, pending work and reminders.
    /// </summary>
    public static class DashboardEndpoints
    {
        public static void Map(WebApplication app)
        {
        }
    }
}
