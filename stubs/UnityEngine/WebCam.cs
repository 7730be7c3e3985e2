// Stand-in for Unity's WebCamTexture and WebCamDevice: the phone's two cameras (back and front), as a device that
// plays and stops; the picture itself stays blank.
namespace UnityEngine
{
    public struct WebCamDevice
    {
        public string name { get; internal set; }
    }

    public class WebCamTexture : Texture
    {
        public static WebCamDevice[] devices => new[]
        {
            new WebCamDevice { name = "Back Camera" },
            new WebCamDevice { name = "Front Camera" },
        };

        readonly int requestedWidth, requestedHeight;
        public string deviceName { get; set; }
        public bool isPlaying { get; private set; }

        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
        {
            this.deviceName = deviceName;
            this.requestedWidth = requestedWidth;
            this.requestedHeight = requestedHeight;
            w = h = 16; // Unity's size until the camera starts
        }

        public void Play()
        {
            if (string.IsNullOrEmpty(deviceName)) deviceName = devices[0].name;
            w = requestedWidth;
            h = requestedHeight;
            isPlaying = true;
            Debug.Log($"Web camera \"{deviceName}\" plays ({w}x{h})");
        }

        public void Stop()
        {
            isPlaying = false;
            Debug.Log($"Web camera \"{deviceName}\" stops");
        }
    }
}
