// Stand-in for a network time server: answers each 48-byte NTP request on 127.0.0.1, port 123,
// with this machine's UTC time in bytes 40 to 47 (seconds since 1900, then the fraction,
// big-endian). Small working replacement; the tests start it.
using System;
using System.Buffers.Binary;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Ntp
{
	public sealed class NtpServer : IDisposable
	{
		readonly UdpClient Socket;

		public NtpServer()
		{
			Socket = new UdpClient(new IPEndPoint(IPAddress.Loopback, 123));
			new Thread(Serve) { IsBackground = true }.Start();
		}

		void Serve()
		{
			try
			{
				while (true)
				{
					IPEndPoint Client = null;
					byte[] Request = Socket.Receive(ref Client);
					if (Request.Length < 48) continue;
					byte[] Reply = new byte[48];
					Reply[0] = 0x1C; // no warning, version 3, server mode
					TimeSpan Since1900 = DateTime.UtcNow - new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);
					ulong Seconds = (ulong)Since1900.TotalSeconds;
					ulong Fraction = (ulong)((Since1900.Ticks % TimeSpan.TicksPerSecond) * 0x100000000L / TimeSpan.TicksPerSecond);
					BinaryPrimitives.WriteUInt32BigEndian(Reply.AsSpan(40), (uint)Seconds);
					BinaryPrimitives.WriteUInt32BigEndian(Reply.AsSpan(44), (uint)Fraction);
					Socket.Send(Reply, Reply.Length, Client);
				}
			}
			catch (SocketException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
		}

		public void Dispose()
		{
			Socket.Close();
		}
	}
}
