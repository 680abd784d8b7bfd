// Stand-in for SQL Server, which cannot be had on these machines: a small TDS server on
// 127.0.0.1 that hands each statement to SQLite (Mono.Data.Sqlite) and returns SQLite's own
// results and errors. Usage: SqlServerStandIn.exe <port> <data folder>; the database named at
// login is the file <data folder>/<database>.db.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServerStandIn
{
	public class Program
	{
		public static int Main(string[] args)
		{
			if (args.Length != 2)
			{
				Console.Error.WriteLine("usage: SqlServerStandIn.exe <port> <data folder>");
				return 2;
			}
			TcpListener listener = Start(int.Parse(args[0]), args[1]);
			Console.WriteLine("listening on 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}

		/// <summary>
		/// Listens on loopback and serves each client on a thread of its own.
		/// </summary>
		public static TcpListener Start(int port, string dataFolder)
		{
			Directory.CreateDirectory(dataFolder);
			TcpListener listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Thread acceptor = new Thread(delegate()
			{
				while (true)
				{
					TcpClient client = listener.AcceptTcpClient();
					Thread session = new Thread(new TdsSession(client, dataFolder).Run);
					session.IsBackground = true;
					session.Start();
				}
			});
			acceptor.IsBackground = true;
			acceptor.Start();
			return listener;
		}
	}
}
