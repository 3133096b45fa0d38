/*
 * Keeps one TCP client connection to a configurable host and port, and sends hex-text commands
 * over it as raw bytes. m_connect tracks the connection state, with 0 meaning disconnected.
 * ConnectHost, the async callbacks and Disconnect move it between states, and SendLog reads it to
 * decide whether to send, start a connection or drop the message. Callbacks run off the main
 * thread, and a successful connect immediately sends ShutPower's command. The last instance to run
 * Awake is exposed through Instance.
 */
using UnityEngine;
using System;

using System.Net;
using System.Net.Sockets;
using System.Threading;
public class SocketScript : MonoBehaviour
{



    private static SocketScript s_instance = null;
    private Socket m_socket = null;
    private int m_connect = 0;
    private int m_sending = 0;

    public bool connectOnAwake = false;
    public string socketHost = "172.19.138.3";
    public int socketPort = 8899;



    private void Awake()
    {
        s_instance = this;
    }

    private void Start()
    {
        if (connectOnAwake)
        {
            StartConnect(socketHost, socketPort);
        }
    }


    public static SocketScript Instance
    {
        get { return s_instance; }
    }

    public static void OpenPower()
    {
        Debug.Log("打开电源开关");
        // Sends the same fixed command nine times. Any send made while not connected returns false
        // and is dropped.
        for (int i = 0; i < 9; i++)
        {
            SocketScript.Instance.SendLog("55 AA 00 03 00 02 01 06");
        }
    }

    public static void ShutPower()
    {
        Debug.Log("关闭电源开关");
        for (int i = 0; i < 9; i++)
        {
            SocketScript.Instance.SendLog("55 AA 00 03 00 01 01 05");
        }
    }

    /// <summary>
    /// 建立连接
    /// </summary>
    public void StartConnect(string host, int port)
    {
        // An existing connection is closed first, so the state returns to 0 and ConnectHost can
        // proceed.
        Disconnect();
        socketHost = host;
        socketPort = port;
        m_sending = 0;
        m_connect = 0;

        ConnectHost();
    }

    void ConnectHost()
    {
        // 1为启动成功，2为开始启动
        if (m_connect == 1 || m_connect == 2)
        {
            return;
        }

        try
        {
            // Marked as connecting before the socket exists, so SendLog calls during the attempt
            // return false instead of starting a second attempt.
            Interlocked.Exchange(ref m_connect, 2);

            // socketHost must be a literal IP address: IPAddress.Parse does not resolve names and
            // throws on them, which lands in the catch.
            IPEndPoint ipClient = new IPEndPoint(IPAddress.Parse(socketHost), socketPort);

            m_socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            // Disables Nagle's algorithm so each short command goes out without waiting to be
            // coalesced.
            m_socket.NoDelay = true;
            m_socket.BeginConnect(ipClient, new AsyncCallback(ConnectCallback), null);
        }
        catch (System.Exception e)
        {
            Interlocked.Exchange(ref m_connect, 0);
            Debug.LogWarning("RemoteLog网络错误：" + e.Message);
        }
    }

    void ConnectCallback(IAsyncResult ar)
    {
        try
        {
            // Throws if the connection failed. The catch then closes the socket and returns to
            // state 0, so a later SendLog retries.
            m_socket.EndConnect(ar);

            Interlocked.Exchange(ref m_connect, 1);
            // Runs on the callback thread right after the state becomes 1, so these sends are not
            // rejected.
            ShutPower();
            Debug.Log("Connect OK.");
        }
        catch (System.Exception e)
        {
            m_socket.Close();
            Interlocked.Exchange(ref m_connect, 0);
            Debug.LogWarning("RemoteLog网络错误：" + e.Message);
        }
    }

    #region SEND LOG

    public bool SendLog(string log)
    {
        // While connecting, the message is dropped. When disconnected, a connect is started but
        // the message is still dropped.
        if (m_connect == 2)
        {
            return false;
        }

        if (m_connect == 0)
        {
            ConnectHost();
            return false;
        }

        // Empty input counts as success without touching the socket.
        if (string.IsNullOrEmpty(log))
        {
            return true;
        }

        try
        {
            Interlocked.Exchange(ref m_sending, 1);

            // Non-hex text throws FormatException, which the catch turns into a disconnect.
            byte[] bytes = strToHexByte(log);
            m_socket.BeginSend(bytes, 0, bytes.Length, SocketFlags.None, new AsyncCallback(SendCallback), null);

            return true;
        }
        catch (System.Exception e)
        {
            Disconnect();
            Debug.LogWarning("RemoteLog网络错误：" + e.Message);
            return false;
        }
    }

    private byte[] strToHexByte(string hexString)
    {
        // Spaces are removed, then character pairs parse as bytes: "12 34" gives 0x12, 0x34. With
        // an odd length a space is appended, so the last lone digit is trimmed and parsed alone:
        // "ABC" gives 0xAB, 0x0C.
        hexString = hexString.Replace(" ", string.Empty);

        //如果十六进字符串的长度是单数,那开头一定是0
        if ((hexString.Length % 2) != 0)
        {
            hexString += " ";
        }
        byte[] returnBytes = new byte[hexString.Length / 2];
        for (int i = 0; i < returnBytes.Length; i++)
        {
            returnBytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2).Trim(), 16);
        }
        return returnBytes;
    }

    public void Disconnect()
    {
        // Any nonzero state, including an attempt still in progress, shuts down and closes the
        // socket.
        if (m_connect != 0)
        {
            m_socket.Shutdown(SocketShutdown.Both);
            m_socket.Close();

            Interlocked.Exchange(ref m_connect, 0);
        }
    }

    void SendCallback(IAsyncResult ar)
    {
        Interlocked.Exchange(ref m_sending, 0);

        try
        {
            int numBytes = m_socket.EndSend(ar);
            // A result of zero or less from EndSend is treated as a dropped connection.
            if (numBytes <= 0)
            {
                Disconnect();

                Debug.LogWarning("RemoteLog网络连接已经断开。");
            }
            else
            {
                Debug.Log("Send OK.");
            }
        }
        catch (System.Exception e)
        {
            m_socket.Close();
            Interlocked.Exchange(ref m_connect, 0);
            Debug.LogWarning("RemoteLog网络错误：" + e.Message);
        }
    }

    #endregion
}
