namespace ApiServer
{
    /// <summary>
    /// Work schedules: lists, register, approve, postpone, delete, change.
    /// </summary>
    public static class ScheduleEndpoints
    {
        public static void Map(WebApplication app)
        {
        }
    }
}
