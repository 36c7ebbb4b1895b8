using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace p2p
{
	public enum ConnectionState { Disconnected, InProgress, Connected };

	/// <summary>
	/// Master is the side that accepted the connection, MasterClient the side that connected.
	/// </summary>
	public enum Role { Master, MasterClient };

	public class ConnectionChangedEventArgs : EventArgs
	{
		public string StateText;
	}

	public class OperationReceivedEventArgs : EventArgs
	{
		public string OperationString;
	}

	public delegate void ConnectionChangedEventHandler(object sender, ConnectionChangedEventArgs e);
	public delegate void OperationReceivedEventHandler(object sender, OperationReceivedEventArgs e);

	/// <summary>
	/// The TCP link to one peer. It listens on Port from its construction and can connect out;
	/// operations are sent and received as lines of text. Events reach the thread that built it.
	/// </summary>
	public class ConnectionControl
	{
		#region Klassenvariablen

		public const int DefaultPort = 5006;

		public ConnectionState connectionState = ConnectionState.Disconnected;
		public Role role = Role.Master;

		private int m_port = DefaultPort;
		private TcpListener m_listener;
		private TcpClient m_client;
		private StreamWriter m_writer;
		private SynchronizationContext m_context;
		private object m_lock = new object();

		public event ConnectionChangedEventHandler ConnectionChanged;
		public event OperationReceivedEventHandler OperationReceived;

		#endregion

		#region Eigenschaften

		/// <summary>
		/// The port listened on; a new one takes effect at once.
		/// </summary>
		public int Port
		{
			get { return m_port; }
			set
			{
				m_port = value;
				Listen();
			}
		}

		#endregion

		public ConnectionControl()
		{
			m_context = SynchronizationContext.Current;
			if (m_context == null)
				m_context = new SynchronizationContext();
			Listen();
		}

		#region Methoden

		private void Listen()
		{
			if (m_listener != null)
				m_listener.Stop();
			m_listener = null;
			try
			{
				TcpListener listener = new TcpListener(IPAddress.Any, m_port);
				listener.Start();
				m_listener = listener;
				StartThread(delegate { AcceptLoop(listener); });
			}
			catch (SocketException)
			{
				// The port is taken: this copy can still connect out.
			}
		}

		private void AcceptLoop(TcpListener listener)
		{
			while (true)
			{
				TcpClient client;
				try
				{
					client = listener.AcceptTcpClient();
				}
				catch (Exception)
				{
					return;
				}
				lock (m_lock)
				{
					if (connectionState != ConnectionState.Disconnected)
					{
						// Only one peer at a time.
						client.Close();
						continue;
					}
					role = Role.Master;
				}
				Connected(client);
			}
		}

		/// <summary>
		/// Connects in the background to "host" or "host:port".
		/// </summary>
		public void StartConnecting(string address)
		{
			string host = address.Trim();
			int port = DefaultPort;
			int colon = host.LastIndexOf(':');
			if (colon > 0)
			{
				if (int.TryParse(host.Substring(colon + 1), out port))
					host = host.Substring(0, colon);
				else
					port = DefaultPort;
			}
			lock (m_lock)
			{
				if (connectionState != ConnectionState.Disconnected)
					return;
				connectionState = ConnectionState.InProgress;
			}
			Raise("Connecting to " + host + ":" + port);
			StartThread(delegate
			{
				TcpClient client = new TcpClient();
				try
				{
					client.Connect(host, port);
				}
				catch (Exception ex)
				{
					client.Close();
					lock (m_lock)
					{
						connectionState = ConnectionState.Disconnected;
					}
					Raise(ex.Message);
					return;
				}
				lock (m_lock)
				{
					role = Role.MasterClient;
				}
				Connected(client);
			});
		}

		private void Connected(TcpClient client)
		{
			NetworkStream stream = client.GetStream();
			lock (m_lock)
			{
				m_client = client;
				m_writer = new StreamWriter(stream, new UTF8Encoding(false));
				connectionState = ConnectionState.Connected;
			}
			Raise("Connected");
			StartThread(delegate { ReadLoop(client, new StreamReader(stream, Encoding.UTF8)); });
		}

		private void ReadLoop(TcpClient client, StreamReader reader)
		{
			try
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					OperationReceivedEventArgs e = new OperationReceivedEventArgs();
					e.OperationString = line;
					m_context.Post(delegate
					{
						if (OperationReceived != null)
							OperationReceived(this, e);
					}, null);
				}
			}
			catch (Exception)
			{
			}
			Close(client);
		}

		/// <summary>
		/// Ends the connection; the peer sees it end too.
		/// </summary>
		public void disconnect()
		{
			Close(m_client);
		}

		private void Close(TcpClient client)
		{
			lock (m_lock)
			{
				if (client == null || client != m_client)
					return;
				m_client = null;
				m_writer = null;
				connectionState = ConnectionState.Disconnected;
			}
			client.Close();
			Raise("Disconnected");
		}

		/// <summary>
		/// Sends one operation to the peer; nothing happens while not connected.
		/// </summary>
		public void send(string operation)
		{
			lock (m_lock)
			{
				if (m_writer == null)
					return;
				try
				{
					m_writer.WriteLine(operation);
					m_writer.Flush();
				}
				catch (IOException)
				{
				}
			}
		}

		private void Raise(string stateText)
		{
			ConnectionChangedEventArgs e = new ConnectionChangedEventArgs();
			e.StateText = stateText;
			m_context.Post(delegate
			{
				if (ConnectionChanged != null)
					ConnectionChanged(this, e);
			}, null);
		}

		private static void StartThread(ThreadStart start)
		{
			Thread t = new Thread(start);
			t.IsBackground = true;
			t.Start();
		}

		#endregion
	}
}
