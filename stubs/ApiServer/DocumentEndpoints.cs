namespace ApiServer
{
    /// <summary>
    /// Incoming and outgoing documents, their handling, annotations and forwarding.
    /// </summary>
    public static class DocumentEndpoints
    {
        public static void Map(WebApplication app)
        {
        }
    }
}
