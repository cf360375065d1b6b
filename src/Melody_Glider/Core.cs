using System;
using GHIElectronics.NETMF.IO;
using GHIElectronics.NETMF.USBHost;
using Microsoft.SPOT;
using Microsoft.SPOT.Hardware;
using Microsoft.SPOT.IO;
using Melody_Glider.GUIContent;
using System.Threading;

namespace Melody_Glider
{
    public static class Core
    {
        /// <summary>
        /// Created before GUI because the GUI constructor receives this shared state.
        /// </summary>
        private static readonly SystemState Conditions = new SystemState();
        private static readonly GUI GUI = new GUI(Conditions);
        private static PersistentStorage _storage;

        public static void Main()
        {
            GUI.InitializeGUI();

            // Add USB host event handlers.
            USBHostController.DeviceConnectedEvent += DeviceConnectedEvent;
            USBHostController.DeviceDisconnectedEvent += DeviceDisconnectedEvent;

            // Attach media event handlers.
            RemovableMedia.Insert += RemovableMediaInsert;
            RemovableMedia.Eject += RemovableMediaEject;

            // Gives the GUI time to show its start screen before the insert prompt replaces it.
            Thread.Sleep(1500);

            //Set GUI to first text
            GUI.DispMsg("Please insert USB flash drive");

            // Sleep forever.
            Thread.Sleep(-1);
        }

        private static void DeviceConnectedEvent(USBH_Device device)
        {
            //A USB device connected
            switch (device.TYPE)
            {
                case USBH_DeviceType.MassStorageDevice:
                    // We have a USB storage device.
                    try
                    {
                        //Try to connect it to the storage stack
                        _storage = new PersistentStorage(device);
                        // Mounting raises RemovableMedia.Insert, which decides whether the drive
                        // is usable; a failure here only beeps and leaves the screen unchanged.
                        _storage.MountFileSystem();
                    }
                    catch (Exception)
                    {
                        //Unable to connect to the file system - notify the user and move on
                        Beep(4, 50, 100, 4000);
                    }
                    break;
            }
        }

        private static void DeviceDisconnectedEvent(USBH_Device device)
        {
            //Pop a message telling user to insert flash drive
            GUI.DispMsg("Please insert USB flash drive");
        }

        private static void RemovableMediaInsert(object sender, MediaEventArgs e)
        {
            // Only a formatted volume is stored in Conditions and unlocks the main menu; an
            // unformatted one gives the four-beep failure signal instead.
            if (e.Volume.IsFormatted)
            {
                // It's FAT-formatted.
                Conditions.Drive = e;

                // Play a tone and return to main window.
                Beep(1, 100, 0, 4000);
                GUI.MainMenuWindow.SetToMain();
            }
            else
            {
                Beep(4, 50, 100, 4000);
            }
        }

        private static void RemovableMediaEject(object sender, MediaEventArgs e)
        {
            // Assumes a mass storage device was wrapped first; if the constructor in
            // DeviceConnectedEvent threw, _storage still refers to an earlier device or is null.
            _storage.Dispose();

            //Return to welcome screen
            GUI.SplashWindow.SetToMain();
        }

        public static void UnmountFileSystem()
        {
            _storage.UnmountFileSystem();
        }

        /// <summary>
        /// lo of zero plays the tones back to back.
        /// </summary>
        public static void Beep(int times, uint hi, int lo, uint freq)
        {
            //Beep the onboard buzzer to notify the user

            for (var i = 0; i < times; i++)
            {
                // Piezo is given hi as the tone length; Sleep(lo) then adds silence, so Beep(4,
                // 50, 100, 4000) gives four short tones with 100 ms gaps.
                Utility.Piezo(freq, hi);
                Thread.Sleep(lo);
            }
        }
    }
}
