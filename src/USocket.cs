using System.IO;
using System.Net.Sockets;
using System.Text;
using UnityEngine;

/// <summary>
/// Plain TCP client for the quest script debug output. It connects when created; when nothing
/// listens it stays unconnected and writes are dropped.
/// </summary>
public class USocket {
	private TcpClient client;
	private NetworkStream stream;
	
	public USocket (string host, int port) {
		try {
			client = new TcpClient();
			client.Connect(host, port);
			stream = client.GetStream();
		}
		catch (SocketException) {
			client = null;
		}
	}
	
	public virtual bool isConnected () {
		return client != null && client.Connected;
	}
	
	public virtual void write (string text) {
		if(!isConnected() || string.IsNullOrEmpty(text))
			return;
		byte[] data = Encoding.UTF8.GetBytes(text);
		try {
			stream.Write(data, 0, data.Length);
		}
		catch (IOException) {
			client.Close();
			client = null;
		}
	}
}
