/*
 * Reads the server's address from the environment, with fallbacks, and talks to it over TCP in
 * newline-ended UTF-8 lines. openSocket makes a fresh connection, waiting up to a second, and
 * sendSocket appends the newline. readSocket is polled: it drains whatever bytes have arrived into
 * a buffer and returns one complete line per call.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;

namespace TelleTiaDigitalSocket {
}

// The game server's address, from GAME_SERVER_HOST and GAME_SERVER_PORT.
public class ServerAddress {

	public static string host {
		get {
			string value = Environment.GetEnvironmentVariable("GAME_SERVER_HOST");
			return string.IsNullOrEmpty(value) ? "127.0.0.1" : value;
		}
	}

	public static int port {
		get {
			int value;
			// A missing or non-numeric value gives 7777.
			return int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out value) ? value : 7777;
		}
	}
}

// One line of UTF-8 text a message, each way.
public class TCP {

	static int CONNECT_TIMEOUT = 1000;

	string host;
	int port;
	TcpClient client;
	List<byte> received = new List<byte>();

	public TCP(string host, int port){
		this.host = host;
		this.port = port;
	}

	public bool openSocket(){
		closeSocket();
		received.Clear();
		client = new TcpClient();
		try{
			// Wait returns false on timeout, and a refused connection throws from Wait; both end
			// with the socket closed and false returned.
			if(client.ConnectAsync(host, port).Wait(CONNECT_TIMEOUT)){
				return true;
			}
		}
		catch(Exception){
		}
		closeSocket();
		return false;
	}

	public bool isOpened(){
		return client != null && client.Connected;
	}

	public void closeSocket(){
		if(client != null){
			client.Close();
			client = null;
		}
	}

	public bool sendSocket(string msg){
		if(!isOpened()){
			return false;
		}
		try{
			byte[] data = Encoding.UTF8.GetBytes(msg+"\n");
			client.GetStream().Write(data, 0, data.Length);
			return true;
		}
		catch(Exception){
			closeSocket();
			return false;
		}
	}

	// One whole received line, or null when none has come yet.
	public string readSocket(){
		if(isOpened()){
			try{
				while(client.Available > 0){
					byte[] data = new byte[client.Available];
					int count = client.GetStream().Read(data, 0, data.Length);
					received.AddRange(new ArraySegment<byte>(data, 0, count));
				}
				// Readable with nothing available means the other side closed; lines already
				// buffered can still be returned below.
				if(client.Client.Poll(0, SelectMode.SelectRead) && client.Available == 0){
					closeSocket();
				}
			}
			catch(Exception){
				closeSocket();
			}
		}
		int end = received.IndexOf((byte)'\n');
		if(end < 0){
			return null;
		}
		// A trailing carriage return is dropped, so CRLF lines read the same: a buffer holding
		// "ok\r\nx" yields ok and keeps x.
		string line = Encoding.UTF8.GetString(received.GetRange(0, end).ToArray()).TrimEnd('\r');
		received.RemoveRange(0, end+1);
		return line;
	}
}
