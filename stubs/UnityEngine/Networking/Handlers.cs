// Stand-in for the Unity engine's download and upload handlers and IMultipartFormSection
// (UnityEngine.Networking): written from the game's calls. Textures, clips and bundles made from
// downloads are blank placeholders named after the URL's last segment.
using System;
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        internal UnityWebRequest m_Request;
        byte[] m_Data;

        public bool isDone => m_Request != null && m_Request.isDone;
        public byte[] data => m_Data;

        // The body as UTF-8 text (a leading byte-order mark dropped).
        public string text
        {
            get
            {
                if (m_Data == null) return null;
                int skip = m_Data.Length >= 3 && m_Data[0] == 0xEF && m_Data[1] == 0xBB && m_Data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Data, skip, m_Data.Length - skip);
            }
        }

        internal virtual void Receive(byte[] body, string url) { m_Data = body; }

        internal static string NameOf(string url)
        {
            if (string.IsNullOrEmpty(url)) return "";
            string path = url;
            int q = path.IndexOfAny(new[] { '?', '#' });
            if (q >= 0) path = path.Substring(0, q);
            return Path.GetFileNameWithoutExtension(path.TrimEnd('/'));
        }

        public virtual void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        Texture2D m_Texture;

        /// <summary>
        /// The readable argument is ignored here, and the texture is a blank placeholder, while
        /// Unity builds the texture from the image in the downloaded body.
        /// </summary>
        public DownloadHandlerTexture(bool readable) { }

        public Texture2D texture => m_Texture;

        internal override void Receive(byte[] body, string url)
        {
            base.Receive(body, url);
            m_Texture = new Texture2D { name = NameOf(url) };
        }
    }

    public sealed class DownloadHandlerAudioClip : DownloadHandler
    {
        AudioClip m_Clip;

        public DownloadHandlerAudioClip(string url, AudioType audioType) { }

        public AudioClip audioClip => m_Clip;

        internal override void Receive(byte[] body, string url)
        {
            base.Receive(body, url);
            m_Clip = new AudioClip { name = NameOf(url) };
        }

        public static AudioClip GetContent(UnityWebRequest www) => (www.downloadHandler as DownloadHandlerAudioClip)?.audioClip;
    }

    public sealed class DownloadHandlerAssetBundle : DownloadHandler
    {
        AssetBundle m_Bundle;

        /// <summary>
        /// The crc argument is ignored here, so any body gives a bundle, while Unity compares a
        /// nonzero crc with the bundle's checksum and fails the request on a mismatch.
        /// </summary>
        public DownloadHandlerAssetBundle(string url, uint crc) { }

        public AssetBundle assetBundle => m_Bundle;

        internal override void Receive(byte[] body, string url)
        {
            base.Receive(body, url);
            m_Bundle = new AssetBundle { name = NameOf(url) };
        }
    }

    public class UploadHandler : IDisposable
    {
        internal byte[] m_Data;

        public byte[] data => m_Data;
        public string contentType { get; set; }

        public virtual void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            m_Data = data;
            contentType = "application/octet-stream";
        }
    }

    public interface IMultipartFormSection
    {
        string sectionName { get; }
        byte[] sectionData { get; }
        string fileName { get; }
        string contentType { get; }
    }
}
