namespace ApiServer
{
    /// <summary>
    /// Uploads (kept in the store's folder, served under /Uploads) and attachment downloads.
    /// </summary>
    public static class FileEndpoints
    {
        public static void Map(WebApplication app)
        {
            // Multipart part "file", stored under its own name (made unique); the reply is the
            // JSON string "/Uploads/<name>".
            app.Api("UploadFile", (a, db) =>
            {
                var file = a.Files?["file"];
                if (file == null)
                    return Results.BadRequest();
                string name = string.Concat(Path.GetFileName(file.FileName ?? "").Where(c => char.IsLetterOrDigit(c) || c == '.' || c == '_' || c == '-'));
                if (name.Trim('.').Length == 0)
                    name = (a.S("prefix") ?? "") + DateTime.Now.ToString("yyyyMMddHHmmssfff");
                string stem = Path.GetFileNameWithoutExtension(name), ext = Path.GetExtension(name);
                for (int i = 1; File.Exists(Path.Combine(db.UploadsPath, name)); i++)
                    name = stem + "_" + i + ext;
                using (var stream = File.Create(Path.Combine(db.UploadsPath, name)))
                    file.CopyTo(stream);
                return "/Uploads/" + name;
            });

            // A chat attachment (multipart part "file"), kept under its own name in a folder of
            // its own; the reply is the JSON string "/Uploads/<folder>/<name>".
            app.Api("UploadFileByte", (a, db) =>
            {
                var file = a.Files?["file"];
                string name = Path.GetFileName(file?.FileName ?? "");
                if (file == null || name.Trim('.').Length == 0)
                    return Results.BadRequest();
                string folder = "Chat_" + Guid.NewGuid().ToString("N");
                Directory.CreateDirectory(Path.Combine(db.UploadsPath, folder));
                using (var stream = File.Create(Path.Combine(db.UploadsPath, folder, name)))
                    file.CopyTo(stream);
                return "/Uploads/" + folder + "/" + name;
            });

            // An attachment by FileID: {fileName, bytes (base64)}, or null.
            app.Api("downloadFile", (a, db) =>
            {
                var f = db.Files.FirstOrDefault(x => x.FileID == a.I("fileID"));
                string path = f == null ? null : db.PathOf(f.Path);
                if (path == null || !File.Exists(path))
                    return null;
                return new { fileName = f.TenFile, bytes = File.ReadAllBytes(path) };
            });

            // A stored file by its address (absolute on this server, or relative to its web
            // root): the base64 of its bytes, or null.
            app.Api("DownloadFileBase64", (a, db) =>
            {
                string url = a.S("url") ?? "";
                string path = db.PathOf(Uri.TryCreate(url, UriKind.Absolute, out Uri uri) ? Uri.UnescapeDataString(uri.AbsolutePath) : url);
                return path != null && File.Exists(path) ? Convert.ToBase64String(File.ReadAllBytes(path)) : null;
            });
        }
    }
}
