// Stand-in for the platform part of FileManager.Plugin: downloads with HttpClient into
// DownloadFolder. A download reports Started, Downloading and its progress, then DoneDownloading and
// Done once the file is written; a failure reports NotFound (HTTP 404), DownloadError (another HTTP
// or network failure) or ErrorCreatingFile (the file could not be written), then Error. Events are
// raised on the synchronization context that started the download, when there is one.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using FileManager.Plugin.Abstractions;

namespace FileManager.Plugin
{
    public class FileManagerImplementation : IFileManager
    {
        private static readonly HttpClient Http = new HttpClient();

        /// <summary>
        /// Where downloads are written (LocalApplicationData/CyviRo/Downloads by default).
        /// </summary>
        public string DownloadFolder { get; set; } = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify),
            "CyviRo",
            "Downloads");

        public IDownloadFile CreateFileDownload(string url)
        {
            return new DownloadFile(url, Path.Combine(DownloadFolder, FileNameOf(url)));
        }

        public async Task StartDownloadFile(IDownloadFile file)
        {
            var download = file as DownloadFile;
            if (download == null)
            {
                throw new ArgumentException("The download was not made by CreateFileDownload.", nameof(file));
            }

            SynchronizationContext context = SynchronizationContext.Current;
            Action<FileStatus> status = s => Raise(context, () => download.OnStatus(new FileResultStatus(s)));
            Action<double> progress = p => Raise(context, () => download.OnProgress(new FileResultProgress(p)));

            status(FileStatus.Started);
            HttpResponseMessage response;
            try
            {
                response = await Http.GetAsync(download.Url, HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false);
            }
            catch (Exception ex) when (ex is HttpRequestException || ex is TaskCanceledException || ex is InvalidOperationException || ex is ArgumentException)
            {
                status(FileStatus.DownloadError);
                status(FileStatus.Error);
                return;
            }

            using (response)
            {
                if (!response.IsSuccessStatusCode)
                {
                    status(response.StatusCode == HttpStatusCode.NotFound ? FileStatus.NotFound : FileStatus.DownloadError);
                    status(FileStatus.Error);
                    return;
                }

                status(FileStatus.Downloading);
                long? length = response.Content.Headers.ContentLength;
                FileStream target;
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(download.DestinationPathName));
                    target = new FileStream(download.DestinationPathName, FileMode.Create, FileAccess.Write);
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException || ex is NotSupportedException)
                {
                    status(FileStatus.ErrorCreatingFile);
                    status(FileStatus.Error);
                    return;
                }

                try
                {
                    using (target)
                    using (Stream source = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                    {
                        var buffer = new byte[81920];
                        long written = 0;
                        int lastPercent = -1;
                        int read;
                        while ((read = await source.ReadAsync(buffer, 0, buffer.Length).ConfigureAwait(false)) > 0)
                        {
                            await target.WriteAsync(buffer, 0, read).ConfigureAwait(false);
                            written += read;
                            if (length > 0)
                            {
                                int percent = (int)(written * 100 / length.Value);
                                if (percent != lastPercent)
                                {
                                    lastPercent = percent;
                                    progress(percent);
                                }
                            }
                        }

                        if (lastPercent != 100)
                        {
                            progress(100);
                        }
                    }
                }
                catch (Exception ex) when (ex is IOException || ex is HttpRequestException || ex is TaskCanceledException)
                {
                    status(FileStatus.DownloadError);
                    status(FileStatus.Error);
                    return;
                }
            }

            status(FileStatus.DoneDownloading);
            status(FileStatus.Done);
        }

        private static void Raise(SynchronizationContext context, Action action)
        {
            if (context == null)
            {
                action();
            }
            else
            {
                context.Post(_ => action(), null);
            }
        }

        private static string FileNameOf(string url)
        {
            string name = null;
            Uri uri;
            if (Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                name = Uri.UnescapeDataString(Path.GetFileName(uri.LocalPath));
            }

            if (string.IsNullOrEmpty(name))
            {
                name = "download";
            }

            foreach (char c in Path.GetInvalidFileNameChars())
            {
                name = name.Replace(c, '_');
            }

            return name;
        }

        private sealed class DownloadFile : IDownloadFile
        {
            public DownloadFile(string url, string destinationPathName)
            {
                Url = url;
                DestinationPathName = destinationPathName;
            }

            public string Url { get; }

            public string DestinationPathName { get; }

            public event EventHandler<FileResultStatus> FileDownloadCallback;

            public event EventHandler<FileResultProgress> FileDownloadProgress;

            public void OnStatus(FileResultStatus status)
            {
                FileDownloadCallback?.Invoke(this, status);
            }

            public void OnProgress(FileResultProgress progress)
            {
                FileDownloadProgress?.Invoke(this, progress);
            }
        }
    }
}
