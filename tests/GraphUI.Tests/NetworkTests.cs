/*
 * Runs a master and a client GLRemoteControl in one process, each with its own ConnectionControl
 * on a free loopback port, and connects the client to the master. Every received operation and
 * every state text is added to a per-side list by event handlers, and the tests poll these lists
 * with UI.WaitFor to know when the other side has answered. Sent counts the receiver's list before
 * a change and waits for it to grow, so each step starts only after the previous one has arrived.
 * The private value encoding of GLRemoteControl is reached by reflection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using GraphLibrary;
using GraphUI;
using p2p;
using Xunit;

namespace GraphUI.Tests
{
	/// <summary>
	/// Two copies on 127.0.0.1: the Master listens, the MasterClient connects to it.
	/// </summary>
	public class NetworkTests
	{
		private ConnectionControl m_masterConn, m_clientConn;
		private GLRemoteControl m_master, m_client;
		private List<string> m_toMaster = new List<string>(), m_toClient = new List<string>();
		private List<string> m_masterStates = new List<string>(), m_clientStates = new List<string>();

		public NetworkTests()
		{
			UI.UseFormsContext();
			m_masterConn = NewConnection(m_toMaster, m_masterStates);
			m_clientConn = NewConnection(m_toClient, m_clientStates);
			m_master = Drawing.NewRemoteControl(m_masterConn);
			m_client = Drawing.NewRemoteControl(m_clientConn);
		}

		public static int FreePort()
		{
			// Port 0 lets the system pick a free port; the listener is stopped at once so that the
			// port can be bound again.
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		private static ConnectionControl NewConnection(List<string> received, List<string> states)
		{
			ConnectionControl c = new ConnectionControl();
			c.Port = FreePort();
			// The handlers add to the lists passed in, so m_toMaster collects what the master
			// receives and m_masterStates the master's state texts.
			c.OperationReceived += delegate(object s, OperationReceivedEventArgs e) { received.Add(e.OperationString); };
			c.ConnectionChanged += delegate(object s, ConnectionChangedEventArgs e) { states.Add(e.StateText); };
			return c;
		}

		private void Connect()
		{
			m_clientConn.StartConnecting("127.0.0.1:" + m_masterConn.Port);
			// Both sides must report Connected before a test goes on.
			UI.WaitFor(() => m_masterStates.Contains("Connected") && m_clientStates.Contains("Connected"));
		}

		/// <summary>
		/// Waits until the other side has received one more operation and applied it.
		/// </summary>
		private void Sent(List<string> received, Action change)
		{
			int count = received.Count;
			change();
			UI.WaitFor(() => received.Count > count);
		}

		[Fact]
		public void ConnectingGivesRolesAndDisconnectEndsBothSides()
		{
			Connect();
			Assert.Equal(ConnectionState.Connected, m_masterConn.connectionState);
			Assert.Equal(Role.Master, m_masterConn.role);
			Assert.Equal(ConnectionState.Connected, m_clientConn.connectionState);
			Assert.Equal(Role.MasterClient, m_clientConn.role);
			// The client's first state text names the address it connects to.
			Assert.Equal("Connecting to 127.0.0.1:" + m_masterConn.Port, m_clientStates[0]);

			// A disconnect from the master ends the connection on both sides.
			m_masterConn.disconnect();
			UI.WaitFor(() => m_clientStates.Contains("Disconnected") && m_masterStates.Contains("Disconnected"));
			Assert.Equal(ConnectionState.Disconnected, m_clientConn.connectionState);

			// Connecting again works after a disconnect.
			m_clientStates.Clear();
			Connect();
		}

		[Fact]
		public void ConnectingWhereNothingListensReportsTheErrorAndStaysDisconnected()
		{
			// The port was just freed and nothing listens on it, so the attempt fails; the two
			// states are the connecting text and the error.
			m_clientConn.StartConnecting("127.0.0.1:" + FreePort());
			UI.WaitFor(() => m_clientStates.Count == 2);
			Assert.Equal(ConnectionState.Disconnected, m_clientConn.connectionState);
			// The second text is an error message, neither Connected nor Disconnected.
			Assert.NotEqual("Connected", m_clientStates[1]);
			Assert.NotEqual("Disconnected", m_clientStates[1]);
		}

		[Fact]
		public void EveryChangeShowsOnThePeerAndIsNotSentBack()
		{
			Connect();
			// Changes made on the client are received by the master, so their wait is on
			// m_toMaster.
			Sent(m_toMaster, () => m_client.AddPage());
			Assert.Equal(2, m_master.MultiPageControl.Pages.Count);
			Page page = m_client.MultiPageControl.ActivePage;
			Page masterPage = m_master.MultiPageControl.Pages[1];
			Box box = null;
			IO io = null;
			Sent(m_toMaster, () => box = (Box)m_client.AddShape("GraphUI.Box", new Point(50, 50)));
			Sent(m_toMaster, () => io = (IO)m_client.AddShape("GraphUI.IO", new Point(400, 400)));
			Sent(m_toMaster, () => UI.Drag(page, 66, 66, 200, 66));
			// The IO is dragged into the Box, which was moved right by the previous drag, and
			// attaches to it.
			Sent(m_toMaster, () => UI.Drag(page, 410, 410, 200, 110));
			Sent(m_toMaster, () => io.Type = IOTypes.Output);
			Sent(m_toMaster, () => box.Title = "Pump");
			Sent(m_toMaster, () => UI.Drag(page, 300, 185, 340, 215));
			Sent(m_toMaster, () => m_client.AddShape("GraphUI.Sketch", new Point(500, 300)));
			Sent(m_toMaster, () => UI.Drag(page, 520, 350, 560, 380));
			Sent(m_toMaster, () => m_client.AddConnection("GraphUI.SimpleConnection", new Point(10, 300), new Point(60, 350)));
			Assert.Equal(Drawing.Describe(m_client.MultiPageControl), Drawing.Describe(m_master.MultiPageControl));
			Assert.Contains("Type=Output in Box #0", Drawing.Describe(m_master.MultiPageControl));

			// The selection shows as the remote marker; a deletion goes across too.
			Box masterBox = (Box)masterPage.Shapes[0];
			// A click on the Box selects it on the client, and the master marks it as selected
			// remotely; a press on empty space clears the mark.
			UI.Mouse(page, "Down", 200, 60);
			UI.Mouse(page, "Up", 200, 60);
			UI.WaitFor(() => masterBox.IsRemoteSelected);
			UI.Mouse(page, "Down", 700, 700);
			UI.WaitFor(() => !masterBox.IsRemoteSelected);
			// The press selects the Box; deleting it takes its attached IO along, so the master is
			// left with only the Sketch.
			UI.Mouse(page, "Down", 200, 100);
			page.OnDelete(this, EventArgs.Empty);
			UI.WaitFor(() => masterPage.Shapes.Count == 1);
			Assert.Equal(Drawing.Describe(m_client.MultiPageControl), Drawing.Describe(m_master.MultiPageControl));

			// The master's change goes back the other way; nothing the client applied was echoed.
			Sent(m_toClient, () => ((Sketch)masterPage.Shapes[0]).Title = "Plan");
			Assert.Equal("Plan", ((Sketch)page.Shapes[0]).Title);
			// m_toClient holding only the Title operation shows that the master forwarded none of
			// the operations it got from the client.
			Assert.Single(m_toClient);
		}

		[Fact]
		public void UpdateFromServerReplacesTheClientsDrawing()
		{
			// The master has two pages before connecting, and the client has a Cloud that the
			// update must remove.
			Drawing.Build(m_master);
			m_client.AddShape("GraphUI.Cloud", new Point(5, 5));
			Connect();
			// A shape on the master's second page, which the client lacks until the update.
			Sent(m_toClient, () => m_master.AddShape("GraphUI.Note", new Point(300, 300)));
			// The client still has one page, since the master's second page is not there yet.
			Assert.Single(m_client.MultiPageControl.Pages);
			m_client.RequestUpdate();
			// The update is awaited as a received operation starting with "Update|".
			UI.WaitFor(() => m_toClient.Exists(op => op.StartsWith("Update|")));
			Assert.Equal(Drawing.Describe(m_master.MultiPageControl), Drawing.Describe(m_client.MultiPageControl));
		}

		[Fact]
		public void ValuesCrossIntact()
		{
			// The string holds a pipe, a backslash and a line break; the others are an int, a
			// Color with alpha and an enum; each must decode to an equal value of its own type.
			foreach (object value in new object[] { "a|b\\c\nd", 42, Color.FromArgb(10, 20, 30, 40), IOTypes.Output })
				Assert.Equal(value, GLRemoteControl_Decode(GLRemoteControl_Encode(value), value.GetType()));
		}

		/// <summary>
		/// EncodeValue and DecodeValue are private static methods, so they are invoked by
		/// reflection.
		/// </summary>
		private static string GLRemoteControl_Encode(object value)
		{
			return (string)typeof(GLRemoteControl).GetMethod("EncodeValue", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).Invoke(null, new object[] { value });
		}

		private static object GLRemoteControl_Decode(string text, Type type)
		{
			return typeof(GLRemoteControl).GetMethod("DecodeValue", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).Invoke(null, new object[] { text, type });
		}
	}
}
