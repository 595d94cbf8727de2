// Stand-in of the Unity engine: UnityWebRequest and its download handlers (answered at once, see WebHost).
using System;

namespace UnityEngine.Networking
{
	public class UnityWebRequest : IDisposable
	{
		public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

		public UnityWebRequest(string url, string method)
		{
			this.url = url;
			this.method = method;
		}

		public string url { get; set; }
		public string method { get; set; }
		public DownloadHandler downloadHandler { get; set; }
		public Result result { get; private set; } = Result.InProgress;
		public string error { get; private set; }
		public bool isDone => result != Result.InProgress;
		public bool isNetworkError => result == Result.ConnectionError;
		public bool isHttpError => result == Result.ProtocolError;

		public static UnityWebRequest Get(string uri)
		{
			return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };
		}

		/// <summary>
		/// formData is ignored in this stub, so no body is sent. Unity posts the form's fields.
		/// </summary>
		public static UnityWebRequest Post(string uri, WWWForm formData)
		{
			return new UnityWebRequest(uri, "POST") { downloadHandler = new DownloadHandlerBuffer() };
		}

		/// <summary>Answers the request now; the returned operation is already done.</summary>
		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			byte[] bytes = WebHost.Fetch(url, out string e);
			error = e;
			// A fetch error always becomes ConnectionError, so this stub never reports
			// ProtocolError.
			result = e == null ? Result.Success : Result.ConnectionError;
			if (downloadHandler != null) downloadHandler.Receive(bytes);
			return new UnityWebRequestAsyncOperation(this);
		}

		public void Dispose() { }
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		internal UnityWebRequestAsyncOperation(UnityWebRequest request)
		{
			webRequest = request;
			MarkDone();
		}

		public UnityWebRequest webRequest { get; }
	}

	public class DownloadHandler : IDisposable
	{
		byte[] m_Data;

		internal virtual void Receive(byte[] bytes) { m_Data = bytes; }

		public byte[] data => m_Data ?? new byte[0];
		public string text => WebHost.Text(m_Data);

		public void Dispose() { }
	}

	public sealed class DownloadHandlerBuffer : DownloadHandler { }

	public sealed class DownloadHandlerAudioClip : DownloadHandler
	{
		readonly string m_Url;
		readonly AudioType m_Type;

		public DownloadHandlerAudioClip(string url, AudioType audioType)
		{
			m_Url = url;
			m_Type = audioType;
		}

		public AudioClip audioClip { get; private set; }

		internal override void Receive(byte[] bytes)
		{
			base.Receive(bytes);
			audioClip = WebHost.Clip(m_Url, bytes, m_Type);
		}

		public static AudioClip GetContent(UnityWebRequest www)
		{
			return (www.downloadHandler as DownloadHandlerAudioClip)?.audioClip;
		}
	}

	public static class UnityWebRequestMultimedia
	{
		public static UnityWebRequest GetAudioClip(string uri, AudioType audioType)
		{
			return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerAudioClip(uri, audioType) };
		}
	}
}
