// Stand-in for Unity's download classes (UnityEngine.WWW and the UnityEngine.Networking namespace): a
// real HTTP GET through .NET's HttpClient, so the standard http_proxy setting applies. A failed request
// leaves text empty and throws nothing.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		readonly string url;
		readonly Task<byte[]> download;

		public WWW(string url)
		{
			this.url = url;
			download = Networking.Download.Get(url);
		}

		/// <summary>The player loop waits for the answer here, so that a run of fixed frames gives the same result each time.</summary>
		internal void Wait() { download.Wait(); }

		public string text { get { Wait(); return download.Result == null ? "" : Encoding.UTF8.GetString(download.Result); } }

		/// <summary>Named after the downloaded file; none when the download failed.</summary>
		public Texture2D texture
		{
			get { Wait(); return download.Result == null ? null : new Texture2D { name = Path.GetFileName(new Uri(url).AbsolutePath) }; }
		}
	}
}

namespace UnityEngine.Networking
{
	public static class Download
	{
		/// <summary>The body of a successful GET, or null.</summary>
		public static async Task<byte[]> Get(string url)
		{
			try
			{
				using (var client = new HttpClient())
					return await client.GetByteArrayAsync(url);
			}
			catch (Exception)
			{
				return null;
			}
		}
	}
}
