// Stand-in for SQL Server, for tries and tests only; not part of the product.
// It accepts System.Data.SqlClient connections on 127.0.0.1 and hands every statement to MariaDB.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace SqlServerStandIn
{
    class Program
    {
        /// <summary>
        /// Listens on 127.0.0.1 at SQL Server's port 1433, or at the port given as the first
        /// argument, and serves each connection on its own task.
        /// </summary>
        static void Main(string[] aryArgs)
        {
            int intPort = aryArgs.Length > 0 ? int.Parse(aryArgs[0]) : 1433;
            TcpListener myListener = new TcpListener(IPAddress.Loopback, intPort);
            myListener.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + intPort);

            while (true)
            {
                TdsSession mySession = new TdsSession(myListener.AcceptTcpClient());
                Task.Run(mySession.Run);
            }
        }
    }
}
