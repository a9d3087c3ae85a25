/*
 * Two identically shaped callbacks, each taking a TCP client, its stream and a command.
 */
using System.Net.Sockets;

namespace ValteLio.Controls
{
	using Classes; // Commands
	public delegate void DelegateInvokeCitingUI(TcpClient client, NetworkStream stream, Commands command);
	public delegate void DelegateInvokeLoginUI(TcpClient client, NetworkStream stream, Commands command);
}
