/*
 * Button handlers for the socket. One reconnects using SocketScript's current host and port. The
 * other alternates between the two command strings that SocketScript.ShutPower and OpenPower send.
 */
using UnityEngine;

public class TcpController : MonoBehaviour
{

    void Start ()
    {
	
	}
	
	void Update ()
    {
	
	}

    public void OnClickConnectButton()
    {
        SocketScript.Instance.StartConnect(SocketScript.Instance.socketHost, SocketScript.Instance.socketPort);
    }

    /// <summary>
    /// Starts false, so the first toggle sends the ShutPower string and the next sends the
    /// OpenPower string. The flag flips even when SendLog drops the message.
    /// </summary>
    bool on = false;

    public void OnClickToggleButton()
    {
        if (on)
        {
            SocketScript.Instance.SendLog("55 AA 00 03 00 02 01 06");
        }
        else
        {
            SocketScript.Instance.SendLog("55 AA 00 03 00 01 01 05");
        }

        on = !on;
    }
}
