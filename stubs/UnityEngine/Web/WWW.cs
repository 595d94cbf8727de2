// Stand-in of the Unity engine: WWW and WWWForm (the request completes in the constructor, see WebHost).
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		readonly byte[] m_Bytes;

		public WWW(string url)
		{
			this.url = url;
			m_Bytes = WebHost.Fetch(url, out string e);
			error = e;
		}

		/// <summary>
		/// The form is ignored, so this stub makes a plain GET. Unity would POST the form.
		/// </summary>
		public WWW(string url, WWWForm form) : this(url) { }

		public string url { get; }
		public string error { get; }
		public bool isDone => true;
		public float progress => 1f;
		public override bool keepWaiting => false;
		public byte[] bytes => m_Bytes ?? new byte[0];
		public string text => WebHost.Text(m_Bytes);

		/// <summary>A new texture made from the downloaded image bytes.</summary>
		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(2, 2);
				if (m_Bytes != null) t.LoadImage(m_Bytes);
				return t;
			}
		}

		public void Dispose() { }
	}

	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

		/// <summary>The fields, URL-encoded.</summary>
		public byte[] data
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, string> f in m_Fields)
				{
					if (sb.Length > 0) sb.Append('&');
					sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value));
				}
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}
	}
}
