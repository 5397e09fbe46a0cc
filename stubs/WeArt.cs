// Stand-in for the WeArt SDK, its middleware and the TouchDIVER gloves (no middleware or device here):
// every answer follows from the calls made and the gloves that the host plugs in.
using System.Collections.Generic;
using UnityEngine;
using WeArt.Core;

namespace WeArt.Core
{
    public enum HandSide
    {
        Left,
        Right
    }

    public class Device
    {
        public HandSide HandSide;
    }

    // The middleware on this machine
    public static class Middleware
    {
        public static bool Running;
        public static bool Calibrating;
        public static readonly List<Device> Gloves = new List<Device>();
    }

    public class WeArtClient
    {
        public bool IsConnected { get; private set; }

        internal void Start()
        {
            Middleware.Running = true;
            IsConnected = true;
        }

        public void Stop()
        {
            Middleware.Running = false;
            Middleware.Calibrating = false;
            IsConnected = false;
        }

        public void StartCalibration() => Middleware.Calibrating = true;

        public void StopCalibration() => Middleware.Calibrating = false;
    }
}

namespace WeArt.Messages
{
    public enum MiddlewareStatus
    {
        STOPPED,
        RUNNING
    }
}

namespace WeArt.Components
{
    public class WeArtController : MonoBehaviour
    {
        public WeArtClient Client { get; } = new WeArtClient();

        // Starts the middleware and connects the client
        public void StartFromEditor() => Client.Start();
    }

    public class WeArtStatusTracker : MonoBehaviour
    {
        public Messages.MiddlewareStatus Status => Middleware.Running ? Messages.MiddlewareStatus.RUNNING : Messages.MiddlewareStatus.STOPPED;

        public List<Device> Devices => Middleware.Gloves;
    }
}
