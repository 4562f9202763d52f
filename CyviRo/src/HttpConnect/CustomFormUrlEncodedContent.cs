/*
 * Builds an HTTP request body in form-urlencoded style. Each key and value is URL-encoded with
 * spaces written as '+', and pairs are joined as key=value with '&'. The whole string is then
 * stored as UTF-8 bytes. The constructor runs the static builder before the base class receives
 * the bytes, and only then sets the content type header.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;

namespace CyviRo.HttpConnect
{
    public class CustomFormUrlEncodedContent : ByteArrayContent
    {
        public CustomFormUrlEncodedContent(IEnumerable<KeyValuePair<string, string>> nameValueCollection)
            : base(GetContentByteArray(nameValueCollection))
        {
            Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");            
        }

        private static byte[] GetContentByteArray(
            IEnumerable<KeyValuePair<string, string>> nameValueCollection)
        {
            if (nameValueCollection == null)
            {
                throw new ArgumentNullException("nameValueCollection");
            }

            // Encode and concatenate data
            StringBuilder formUrlEncodedContent = new StringBuilder();
            foreach (KeyValuePair<string, string> pair in nameValueCollection)
            {
                // The '=' appended for each pair keeps the builder non-empty after the first pair,
                // so every later pair gets a leading '&' even when its key and value are both
                // empty.
                if (formUrlEncodedContent.Length > 0)
                {
                    formUrlEncodedContent.Append('&');
                }

                formUrlEncodedContent.Append(Encode(pair.Key));
                formUrlEncodedContent.Append('=');
                formUrlEncodedContent.Append(Encode(pair.Value));
                                
            }

            return Encoding.UTF8.GetBytes(formUrlEncodedContent.ToString());
        }

        private static string Encode(string data)
        {
            // Null and empty both encode to an empty string, so a pair with a null value yields
            // "key=".
            if (String.IsNullOrEmpty(data))
            {
                return String.Empty;
            }
            // Any '%20' in the encoded result is rewritten to '+', so "a b" comes out as "a+b".
            return WebUtility.UrlEncode(data).Replace("%20", "+");
        }

    }
}
