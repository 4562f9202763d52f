namespace ApiServer
{
    /// <summary>
    /// Directives: lists, detail, create, edit, delete.
    /// </summary>
    public static class DirectiveEndpoints
    {
        public static void Map(WebApplication app)
        {
        }
    }
}
