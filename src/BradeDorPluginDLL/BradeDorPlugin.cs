using System; 

// System.Net.Sockets allows us to talk with the local TCP server.
// First, we need to establish a connection between the TCP client and the server.
// Once connected, we can write data, read the reply in the buffer, and finally close.

// System.Text.StringBuilder allows us to manipulate character string objects.

using System.Net.Sockets;

using System.Text;

namespace BradeDorPluginDLL {
	public class BradeDorPlugin {
		// This is the exposed class/method. In this case, we're just exposing the one method
		// called Connect, since that's all the Add-In is going to need to use.
		// My method "Connect" takes one argument - the ID of the page
		//						or the ID of the attachment if detected in the URL

		// I return a string 

		public string Connect(string arguments) {
				/* These are all of our variable declarations.
				 * 
				 * byte[] buffer - we'll use this as our temporary data buffer.
				 * int buffer_len - the number of bytes read into the buffer.
				 * string reply - the reply read from the stream, returned to the caller.

				 * NetworkStream stream - our TCP stream.

				 * UTF8Encoding encoding - the encoding that we use. We don't want
											to use ASCII because most URLs are 
											going to be unicode in most countries.

				 * byte[] bytes - the encoded arguments that are written to the stream.
				 
				 * TcpClient client - the TCP client that we'll use to establish and
										manage our TCP connection.

				 * StringBuilder sb - collects the reply read from the stream.
				*/
				byte[] buffer = new byte[4096];
				int buffer_len = 0;
				string reply = string.Empty;
				
				NetworkStream stream;
				UTF8Encoding encoding;
				
				byte[] bytes;

				TcpClient client = null;

				StringBuilder sb;

			try {
				// "client"'s job is to connect to the TCP server at 127.0.0.1 
				// (our own computer) with the port 23000.

				client = new TcpClient();
				client.Connect("127.0.0.1", 23000);

				stream = client.GetStream();
				
                /* Encoding our string is necessary so we can transmit the 
                passed-in string (the ID) over the stream object in a usable format.*/

                encoding = new UTF8Encoding(); // ASCII just won't work for Japanese, Korean, etc.
                bytes = encoding.GetBytes(arguments);

				stream.Write(bytes, 0, bytes.Length);
				
				
				// The data is then flushed so that it is sent in its entirety.
				
				stream.Flush();


				sb = new StringBuilder();

				// The server closes the connection after its reply, which may come in several
				// reads; the decoder keeps a character split between two of them whole.
				Decoder decoder = encoding.GetDecoder();
				char[] chars = new char[encoding.GetMaxCharCount(buffer.Length)];
				do {
					     buffer_len = stream.Read(buffer, 0, buffer.Length);
					     sb.Append(chars, 0, decoder.GetChars(buffer, 0, buffer_len, chars, 0));
				} while (buffer_len > 0);
				
				reply = sb.ToString();
				
				
				// we close the client connection.
				client.Close();

				
				// and return the character string to the program.
				return reply;
			}

			catch {
				if (client != null)
					client.Close();
				return null;
			}
		}

	}
}
