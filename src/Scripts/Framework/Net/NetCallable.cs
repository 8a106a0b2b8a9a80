/*
 * Sends one request on a new TCP connection and blocks until the whole reply is read, returning
 * its code and text. The body is optionally gzipped, framed and flushed; the reply frame is then
 * read, length-checked and unzipped when its flag is set. The connection closes when Call returns
 * or throws.
 */
using System.IO;
using System.IO.Compression;
using System.Net.Sockets;
using System.Text;
using Executors;

// One request per TCP connection: int32 BE length of the rest, int16 BE code, byte flags (1 = gzip), UTF-8 JSON body.
public class NetCallable : ICallable<NetResponse>
{
	public const int TIMEOUT = 10000;
	private NetRequest request_;

	public NetCallable(NetRequest request)
	{
		request_ = request;
	}

	public NetResponse Call()
	{
		using (TcpClient client = new TcpClient())
		{
			if (!client.ConnectAsync(request_.IP, request_.Port).Wait(TIMEOUT))
				throw new IOException("connect timeout");
			client.SendTimeout = TIMEOUT;
			client.ReceiveTimeout = TIMEOUT;
			NetworkStream stream = client.GetStream();
			byte[] body = Encoding.UTF8.GetBytes(request_.Body);
			if (request_.RequestZip)
				body = Zip(body, CompressionMode.Compress);
			BinaryWriter writer = new BinaryWriter(stream);
			// The length counts the code and flag bytes after it: a 100-byte body is sent as 103.
			writer.Write(Swap(body.Length + 3));
			writer.Write((byte)(request_.Code >> 8));
			writer.Write((byte)request_.Code);
			writer.Write((byte)(request_.RequestZip ? 1 : 0));
			writer.Write(body);
			writer.Flush();

			BinaryReader reader = new BinaryReader(stream);
			// BinaryReader and BinaryWriter are little-endian, so on a little-endian host Swap
			// reverses bytes to and from big-endian wire order.
			int length = Swap(reader.ReadInt32());
			NetResponse response = new NetResponse();
			response.Code = (short)((reader.ReadByte() << 8) | reader.ReadByte());
			byte flags = reader.ReadByte();
			// ReadBytes returns a shorter array when the stream ends early, which this check turns
			// into an exception.
			byte[] data = reader.ReadBytes(length - 3);
			if (data.Length != length - 3)
				throw new EndOfStreamException();
			if ((flags & 1) != 0)
				data = Zip(data, CompressionMode.Decompress);
			response.Body = Encoding.UTF8.GetString(data);
			return response;
		}
	}

	private static int Swap(int value)
	{
		return System.Net.IPAddress.HostToNetworkOrder(value);
	}

	private static byte[] Zip(byte[] data, CompressionMode mode)
	{
		MemoryStream output = new MemoryStream();
		if (mode == CompressionMode.Compress)
		{
			// The gzip stream must be disposed before ToArray so its footer is written into
			// output.
			using (GZipStream gzip = new GZipStream(output, mode))
				gzip.Write(data, 0, data.Length);
		}
		else
		{
			using (GZipStream gzip = new GZipStream(new MemoryStream(data), mode))
				gzip.CopyTo(output);
		}
		return output.ToArray();
	}
}
