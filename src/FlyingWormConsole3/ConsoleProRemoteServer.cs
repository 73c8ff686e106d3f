/*
 * Only logs on Awake that the remote console server is off in release builds; port and useNATPunch
 * are inspector settings.
 */
using UnityEngine;
using System;
using System.Net.Sockets;

namespace FlyingWormConsole3
{
    public class ConsoleProRemoteServer : MonoBehaviour
    {
        public int port = 51000;
        public bool useNATPunch = false;

        public void Awake()
        {
            Debug.Log("Console Pro Remote Server is disabled in release mode, please use a Development build or define DEBUG to use it");
        }
    }
}
