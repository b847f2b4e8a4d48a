// Plain stand-in for Java's File, FileOutputStream, URL and HttpURLConnection (not the real API),
// written from how the game's code calls them: real files, and real HTTP through HttpClient (the
// request is made on first access of InputStream or ContentLength).
using System;
using System.IO;
using System.Net.Http;

namespace Java.IO
{
    public class File
    {
        public File(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public override string ToString()
        {
            return Path;
        }
    }

    public class FileOutputStream
    {
        private readonly FileStream stream;

        /// <summary>Creates or empties the file.</summary>
        public FileOutputStream(File file)
        {
            stream = new FileStream(file.Path, FileMode.Create, FileAccess.Write);
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            stream.Write(buffer, offset, count);
        }

        public void Close()
        {
            stream.Dispose();
        }
    }
}

namespace Java.Net
{
    public class URL
    {
        private readonly System.Uri uri;

        public URL(string spec)
        {
            uri = new System.Uri(spec, UriKind.Absolute);
        }

        /// <summary>An HttpURLConnection for http and https addresses.</summary>
        public URLConnection OpenConnection()
        {
            if (uri.Scheme != System.Uri.UriSchemeHttp && uri.Scheme != System.Uri.UriSchemeHttps)
            {
                throw new IOException("Unsupported protocol: " + uri.Scheme);
            }
            return new HttpURLConnection(uri);
        }

        public override string ToString()
        {
            return uri.ToString();
        }
    }

    public abstract class URLConnection
    {
        public abstract Stream InputStream { get; }

        /// <summary>The response's Content-Length, or -1 when unknown.</summary>
        public abstract int ContentLength { get; }
    }

    public class HttpURLConnection : URLConnection
    {
        private static readonly HttpClient client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

        private readonly System.Uri uri;
        private HttpResponseMessage response;
        private Stream body;

        internal HttpURLConnection(System.Uri uri)
        {
            this.uri = uri;
        }

        /// <summary>The response body; an IOException for an error status.</summary>
        public override Stream InputStream
        {
            get
            {
                HttpResponseMessage r = Connect();
                if ((int)r.StatusCode >= 400)
                {
                    throw new IOException("HTTP " + (int)r.StatusCode + " for " + uri);
                }
                return body ??= r.Content.ReadAsStream();
            }
        }

        public override int ContentLength
        {
            get
            {
                long? length = Connect().Content.Headers.ContentLength;
                return length.HasValue && length.Value <= int.MaxValue ? (int)length.Value : -1;
            }
        }

        private HttpResponseMessage Connect()
        {
            if (response == null)
            {
                var request = new HttpRequestMessage(HttpMethod.Get, uri);
                response = client.Send(request, HttpCompletionOption.ResponseHeadersRead);
            }
            return response;
        }
    }
}
