/*
 * Checks the bytes the Power object's SocketScript writes to a TcpListener on loopback. The
 * constructor points the script's port at that listener, and Dispose closes both sides.
 */
using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// The power switch of the Player's scene, pointed at a loopback listener of the test's own.
public class PowerTests : IDisposable
{
	static readonly byte[] Shut = { 0x55, 0xAA, 0x00, 0x03, 0x00, 0x01, 0x01, 0x05 }, Open = { 0x55, 0xAA, 0x00, 0x03, 0x00, 0x02, 0x01, 0x06 };
	/// <summary>
	/// Port 0 lets the system pick a free port, which the constructor then reads back.
	/// </summary>
	readonly TcpListener board = new TcpListener(IPAddress.Loopback, 0);
	readonly SocketScript socket;
	NetworkStream stream;

	public PowerTests()
	{
		new Frames("00");
		board.Start();
		socket = GameObject.Find("Power").GetComponent<SocketScript>();
		socket.socketPort = ((IPEndPoint)board.LocalEndpoint).Port;
	}

	public void Dispose()
	{
		socket.Disconnect();
		board.Stop();
	}

	byte[] Read(int count)
	{
		if (stream == null)
		{
			// Accepts the script's connection on the first read, blocking until it connects; the 5
			// s timeout makes a silent script fail the read.
			stream = board.AcceptTcpClient().GetStream();
			stream.ReadTimeout = 5000;
		}
		byte[] bytes = new byte[count];
		// Stream.Read may return fewer bytes than asked for, so this loops until the count is
		// filled.
		for (int at = 0; at < count;) at += stream.Read(bytes, at, count - at);
		return bytes;
	}

	void ReadFrames(byte[] frame, int times)
	{
		for (int i = 0; i < times; i++) Assert.Equal(frame, Read(8));
	}

	[Fact]
	public void ConnectingDeliversNineShutFramesThenTheToggleSendsShutThenOpen()
	{
		Scenes.Buttons["connect"]();
		ReadFrames(Shut, 9);
		Scenes.Buttons["toggle"]();
		Scenes.Buttons["toggle"]();
		ReadFrames(Shut, 1);
		ReadFrames(Open, 1);
	}

	[Fact]
	public void OpenPowerSendsNineOpenFramesAndOddLengthHexEndsWithAOneDigitByte()
	{
		Scenes.Buttons["connect"]();
		ReadFrames(Shut, 9);
		SocketScript.OpenPower();
		ReadFrames(Open, 9);
		// "55A" splits as "55" and a final lone "A", giving 0x55 then 0x0A.
		Assert.True(socket.SendLog("55A"));
		Assert.Equal(new byte[] { 0x55, 0x0A }, Read(2));
	}

	[Fact]
	public void ASendWhileDisconnectedDropsItsMessageAndStartsTheConnection()
	{
		// Returns false, and the message never reaches the listener: only the nine connection
		// frames arrive before "01".
		Assert.False(socket.SendLog("55 AA 00 03 00 02 01 06"));
		ReadFrames(Shut, 9);
		Assert.True(socket.SendLog("01"));
		Assert.Equal(new byte[] { 0x01 }, Read(1));
	}
}
