// Stand-in for the relay board that the power switch drives (a device): it listens on 127.0.0.1
// (port 8899 unless one is given), reads the frames 55 AA 00 03 00 CC 01 SS, where SS is the sum
// of the five bytes before it, and switches its power on for CC 02 and off for CC 01.
using System.Net;
using System.Net.Sockets;

int port = args.Length > 0 ? int.Parse(args[0]) : 8899;
TcpListener listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
bool power = false;
object gate = new object();
Console.WriteLine("relay board on 127.0.0.1:" + port + ", power off");
while (true)
{
	TcpClient client = listener.AcceptTcpClient();
	new Thread(() => Serve(client)).Start();
}

void Serve(TcpClient client)
{
	List<byte> pending = new List<byte>();
	byte[] buffer = new byte[256];
	try
	{
		using NetworkStream stream = client.GetStream();
		for (int read; (read = stream.Read(buffer, 0, buffer.Length)) > 0;)
		{
			pending.AddRange(buffer.Take(read));
			while (pending.Count >= 8)
			{
				if (pending[0] != 0x55 || pending[1] != 0xAA)
				{
					pending.RemoveAt(0);
					continue;
				}
				byte[] frame = pending.Take(8).ToArray();
				pending.RemoveRange(0, 8);
				lock (gate) Console.WriteLine(Switch(frame));
			}
		}
	}
	catch (IOException) { }
	Console.WriteLine("connection closed");
}

string Switch(byte[] frame)
{
	string text = "frame " + BitConverter.ToString(frame).Replace('-', ' ');
	int sum = frame.Skip(2).Take(5).Sum(b => b) & 0xFF;
	if (sum != frame[7]) text += ": check failed (sum " + sum.ToString("X2") + "), nothing switched";
	else if (frame[5] == 0x01 || frame[5] == 0x02) power = frame[5] == 0x02;
	else text += ": unknown command";
	return text + "; power " + (power ? "on" : "off");
}
