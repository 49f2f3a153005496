using System;
using System.Net;
using System.Net.Sockets;

namespace SNTPTime
{
    /// <summary>
    /// SNTP 客户端（RFC 4330）：向时间服务器发送一个 48 字节的请求，读取应答中的接收时间戳。
    /// </summary>
    public class SNTPTimeClient
    {
        private string gsHost;
        private int gnPort;
        private byte[] gbReply;

        public SNTPTimeClient(string sHost, string sPort)
        {
            gsHost = sHost;
            gnPort = int.Parse(sPort);
        }

        /// <summary>
        /// Sends one client request and waits for the reply. Throws when no reply comes within
        /// 5 s or the socket fails, so the caller moves on to the next server.
        /// </summary>
        public void Connect()
        {
            UdpClient client = new UdpClient();
            try
            {
                client.Client.ReceiveTimeout = 5000;
                client.Connect(gsHost, gnPort);

                byte[] request = new byte[48];
                // LI = 0, VN = 3, Mode = 3 (client).
                request[0] = 0x1B;
                client.Send(request, request.Length);

                IPEndPoint remote = new IPEndPoint(IPAddress.Any, 0);
                gbReply = client.Receive(ref remote);
            }
            finally
            {
                client.Close();
            }
        }

        /// <summary>
        /// The reply's Receive Timestamp (bytes 32 to 39: seconds since 1900-01-01 00:00 UTC, then
        /// a 32-bit fraction of a second), in local time.
        /// </summary>
        public DateTime ReceiveTimestamp
        {
            get
            {
                ulong nSeconds = ReadUInt32(32);
                ulong nFraction = ReadUInt32(36);
                DateTime dtUtc = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                dtUtc = dtUtc.AddSeconds(nSeconds).AddTicks((long)((nFraction * 10000000UL) >> 32));
                return dtUtc.ToLocalTime();
            }
        }

        private ulong ReadUInt32(int nOffset)
        {
            ulong n = 0;
            for (int i = 0; i < 4; i++)
            {
                n = (n << 8) | gbReply[nOffset + i];
            }
            return n;
        }
    }
}
