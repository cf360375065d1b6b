// Stand-in for the board itself: one console on standard input and output stands for its touch
// panel, LCD, buzzer and USB port. It reads one command a line:
//   tap NAME          a touch on the child NAME of the window on the screen
//   tap NAME ROW      a touch on row ROW of the data grid NAME
//   usb insert DIR    a mass-storage device whose file system is the folder DIR
//   usb remove        the drive is pulled out
//   screen            prints the window on the screen
// At the end of its input the program ends. A throw in a handler is not caught.
using GHIElectronics.NETMF.Glide.Display;
using GHIElectronics.NETMF.Glide.UI;
using GHIElectronics.NETMF.USBHost;

internal static class Board
{
    private static USBH_Device _device;

    internal static void Start(Thread program)
    {
        new Thread(() => Run(program)).Start();
    }

    private static void Run(Thread program)
    {
        // The board reports its touches and devices once the program waits for them, as it
        // reports a drive that is present at power-up.
        while ((program.ThreadState & ThreadState.WaitSleepJoin) == 0)
            Thread.Sleep(1);
        string line;
        while ((line = Console.ReadLine()) != null)
            Execute(line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries));
        Environment.Exit(0);
    }

    private static void Execute(string[] words)
    {
        Window screen = GHIElectronics.NETMF.Glide.Glide.MainWindow;
        if (words.Length == 3 && words[0] == "usb" && words[1] == "insert")
        {
            _device = new USBH_Device(words[2]);
            USBHostController.Connect(_device);
        }
        else if (words.Length == 2 && words[0] == "usb" && words[1] == "remove" && _device != null)
        {
            _device.Mounted?.UnmountFileSystem();
            USBHostController.Disconnect(_device);
            _device = null;
        }
        else if (words.Length >= 2 && words[0] == "tap")
        {
            DisplayObject child = screen.GetChildByName(words[1]);
            if (child == null)
                Console.WriteLine("no " + words[1] + " on the screen");
            else if (!child.Enabled)
                Console.WriteLine(words[1] + " is disabled");
            else if (words.Length == 3 && child is DataGrid grid && int.TryParse(words[2], out int row))
                grid.TapRow(row);
            else
                child.Tap();
        }
        else if (words.Length == 1 && words[0] == "screen")
            Print(screen);
        else if (words.Length > 0)
            Console.WriteLine("unknown command: " + string.Join(" ", words));
    }

    private static void Print(Window window)
    {
        Console.WriteLine("screen " + window.Name);
        foreach (DisplayObject child in window.Children)
        {
            string line = "  " + child.GetType().Name + " " + child.Name + " at " + child.X + "," + child.Y;
            if (child is TextObject text)
                line += " \"" + text.Text + "\"";
            if (child is Image image)
                line += " alpha " + image.Alpha + " bitmap " + image.Bitmap?.ResourceName;
            if (child is ProgressBar bar)
                line += " value " + bar.Value + " of " + bar.MaxValue;
            Console.WriteLine(line + (child.Enabled ? " enabled" : " disabled"));
            if (child is DataGrid grid)
                for (int i = 0; i < grid.Rows.Count; i++)
                    Console.WriteLine("    row " + i + (i == grid.SelectedIndex ? " (selected)" : "") + ": " + string.Join(" | ", grid.Rows[i].Data));
        }
    }
}
