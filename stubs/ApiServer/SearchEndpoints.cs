namespace ApiServer
{
    /// <summary>
    /// Document search, important tasks and the report catalogue.
    /// </summary>
    public static class SearchEndpoints
    {
        public static void Map(WebApplication app)
        {
        }
    }
}
