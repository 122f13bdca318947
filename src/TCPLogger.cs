/*
 * Sends log text over a TCP connection opened when the component wakes. The static Log method
 * forwards to the most recently awoken instance and does nothing after that instance is destroyed.
 * A failed connect or write is printed to the Unity console and drops the connection, after which
 * messages are ignored.
 */
using UnityEngine;
using System.Net.Sockets;
using System;
using System.Text;

public class TCPLogger : MonoBehaviour{
	private static TCPLogger activeInstance = null; 

	private TcpClient client = null;
	private NetworkStream stream = null;
	
	void Awake() {
		activeInstance = this;

		try{
			client = new TcpClient(CFileManager.serverIP, Convert.ToInt32(CFileManager.serverPort_2));
		}
		catch (Exception e) {
			Debug.Log(e.ToString());
		}
		
		if(client != null) {
			try{
				stream = client.GetStream();
			}
			catch (Exception e) {
				Debug.Log(e.ToString());
				client.Close();
				client = null;
			}
		}
	}
	
	void OnDestroy() {
		activeInstance = null;
	}
	
	public static void Log (string msg) {
		
		if(activeInstance == null)
			return;
			
		activeInstance.SendString(msg);
	}
	
	void SendString(string msg) {
		
		if(client == null) 
			return;

		if(stream == null) 
			return;
		
		// ASCII encoding turns characters outside its range into question marks.
		Byte[] data = System.Text.Encoding.ASCII.GetBytes(msg);
		
		try {
			
			stream.Write(data, 0, data.Length);
			
		}
		catch (System.Exception e) {
			Debug.Log(e.ToString());
			
			if(stream != null){
				stream.Close();
				stream = null;
			}
			if(client != null){
				client.Close();
				client = null;
			}
		}
	}
}
