/*
 * Provides static path helpers for app video and picture folders, and an HttpRequestMessage clone
 * extension. The two folder paths are read once from the platform service when the type is first
 * used. The static constructor then makes sure the picture folder exists. Video paths are created
 * on demand through CreateVideoDirectory, and picture paths are built from timestamps under
 * PictureDirectoryPath.
 */
using System.IO;
using Xamarin.Forms;
using CyviRo.HttpConnect;
using System.Linq;
using CyviRo.Interfaces;
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace CyviRo.Commons
{
    public static class CreateDirectoryHelper
    {
        private static IDependency _dependency = new Dependency();
        /// <summary>
        /// Both paths are evaluated before the static constructor runs; if the service returns
        /// null, they stay null.
        /// </summary>
        static string directoryPath = _dependency.CreateDirectory()?.DirectoryPath("Quan11CC");
        static string PictureDirectoryPath = _dependency.CreateDirectory()?.PictureDirectoryPath("/Quan11CC");

        static CreateDirectoryHelper()
        {
            CheckAndCreateAppDirectory();
        }

        static string GetUniqueVideoName(string ext)
        {
            // iOS names are a GUID without dashes, 32 hex characters plus ext; other platforms use
            // "VID_" plus a millisecond timestamp.
            if (Device.RuntimePlatform == Device.iOS)
                return System.Guid.NewGuid().ToString().Replace("-", "") + ext;
            else
                return "VID_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ext;
        }

        public static string CreateVideoDirectory()
        {
            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }
            return directoryPath;
        }

        public static string CreateNewVideoPath()
        {
            // Creates the folder if needed before combining, so the returned path always has an
            // existing parent.
            return Path.Combine(
                CreateVideoDirectory(),
                GetUniqueVideoName(".mp4"));
        }

        static void CheckAndCreateAppDirectory()
        {
            if (!Directory.Exists(PictureDirectoryPath))
            {
                Directory.CreateDirectory(PictureDirectoryPath);
            }
        }

        static string MapPicturePath(string fileName)
        {
            return Path.Combine(PictureDirectoryPath, fileName);
        }

        static void CopyImageToPath(string sourceFilePath, string targetFilePath)
        {
            File.Copy(sourceFilePath, targetFilePath);
        }

        static string GenerateUniqueFileName(string ext)
        {
            // A missing leading dot is added, so "png" and ".png" both give ".png".
            if (!ext.StartsWith("."))
                ext = "." + ext;

            return $"{DateTime.Now.ToString("yyyyMMddhhmmssfff")}{ext}";
        }

        static string GenerateUniqueFilePath(string ext)
        {
            if (!ext.StartsWith("."))
                ext = "." + ext;
            var filename = $"{DateTime.Now.ToString("yyyyMMddhhmmssfff")}{ext}";

            return MapPicturePath(filename);
        }

        static string GetExtension(string filename, string defaultExt)
        {
            // Returns the text after the last dot, so "a.b.pdf" gives "pdf" and "readme" gives
            // "readme"; only null input gives defaultExt.
            return filename?.Split('.').LastOrDefault() ?? defaultExt;
        }

        public static HttpRequestMessage Clone(this HttpRequestMessage req)
        {
            var clone = new HttpRequestMessage(req.Method, req.RequestUri);
            // The clone refers to the same Content object, so disposing one request's content
            // affects the other.
            clone.Content = req.Content;
            clone.Version = req.Version;
            foreach (KeyValuePair<string, object> prop in req.Properties)
            {
#pragma warning disable CS0618 // Type or member is obsolete
                clone.Properties.Add(prop);
            }
                
#pragma warning restore CS0618 // Type or member is obsolete
            foreach (KeyValuePair<string, IEnumerable<string>> header in req.Headers)
            {
                // Every header except Authorization is copied without validation, so the clone
                // carries no credentials from the source request.
                if (header.Key != System.Net.HttpRequestHeader.Authorization.ToString())
                    clone.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
                
            return clone;
        }
    }
}
