// Stand-in for the Unity engine (UnityEngine): WWW and WWWForm, served from OG_WEB_DIR as <folder>/<host>/<path>.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWW
    {
        public WWW(string url) : this(url, null)
        {
        }

        // A GET reads the file; a POST appends its form to it as one line.
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            Console.WriteLine("[WWW] " + (form == null ? "GET " : "POST ") + url);
            try
            {
                string file = LocalFile(url);
                if (file == null)
                {
                    error = "Unsupported URL";
                }
                else if (form != null)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    File.AppendAllText(file, form.Line() + "\n");
                    bytes = new byte[0];
                }
                else if (File.Exists(file))
                {
                    bytes = File.ReadAllBytes(file);
                }
                else
                {
                    error = "404 Not Found";
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            // The request finishes inside the constructor, so isDone is already true on return;
            // Unity's WWW downloads in the background and sets it later.
            isDone = true;
        }

        public string url { get; private set; }

        public bool isDone { get; private set; }

        public string error { get; private set; }

        public byte[] bytes { get; private set; }

        public string text
        {
            get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); }
        }

        public Texture2D texture
        {
            get
            {
                Texture2D texture = new Texture2D(8, 8);
                if (bytes != null)
                {
                    texture.LoadImage(bytes);
                }
                return texture;
            }
        }

        static string LocalFile(string url)
        {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
            {
                return null;
            }
            string root = Environment.GetEnvironmentVariable("OG_WEB_DIR");
            if (string.IsNullOrEmpty(root))
            {
                root = Path.Combine(Directory.GetCurrentDirectory(), "web");
            }
            return Path.Combine(root, uri.Host, Uri.UnescapeDataString(uri.AbsolutePath.TrimStart('/')));
        }
    }

    public class WWWForm
    {
        List<string> fields = new List<string>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value ?? ""));
        }

        internal string Line()
        {
            return string.Join("&", fields.ToArray());
        }
    }
}
