// Stand-in for GHI's USB host and storage libraries: a mass-storage device plugged in through the
// board's console (see Board.cs), whose file system is a folder of this machine.
using Microsoft.SPOT.IO;

namespace GHIElectronics.NETMF.USBHost
{
    public enum USBH_DeviceType
    {
        Unknown,
        MassStorageDevice
    }

    public class USBH_Device
    {
        internal USBH_Device(string folder)
        {
            Folder = folder;
        }

        public USBH_DeviceType TYPE => USBH_DeviceType.MassStorageDevice;
        internal string Folder { get; }
        /// <summary>The storage whose file system is mounted now, or null.</summary>
        internal IO.PersistentStorage Mounted { get; set; }
    }

    public delegate void DeviceConnectionEventHandler(USBH_Device device);

    public static class USBHostController
    {
        public static event DeviceConnectionEventHandler DeviceConnectedEvent;
        public static event DeviceConnectionEventHandler DeviceDisconnectedEvent;

        internal static void Connect(USBH_Device device)
        {
            DeviceConnectedEvent?.Invoke(device);
        }

        internal static void Disconnect(USBH_Device device)
        {
            DeviceDisconnectedEvent?.Invoke(device);
        }
    }
}

namespace GHIElectronics.NETMF.IO
{
    using GHIElectronics.NETMF.USBHost;

    public class PersistentStorage : IDisposable
    {
        private readonly USBH_Device _device;
        private VolumeInfo _volume;

        public PersistentStorage(USBH_Device device)
        {
            _device = device;
        }

        public void MountFileSystem()
        {
            _volume = new VolumeInfo(_device.Folder);
            _device.Mounted = this;
            RemovableMedia.RaiseInsert(_volume);
        }

        public void UnmountFileSystem()
        {
            _device.Mounted = null;
            RemovableMedia.RaiseEject(_volume);
        }

        public void Dispose()
        {
        }
    }
}
