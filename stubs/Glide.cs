// Stand-in for the Glide window library: windows loaded from Glide's XML layouts, their children
// found by name, and taps on them. Drawing belongs to the renderer, which this machine has not:
// Render, Invalidate, FillRect and what a Canvas draws do nothing.
using System.Xml.Linq;
using GHIElectronics.NETMF.Glide.Display;
using GHIElectronics.NETMF.Glide.UI;
using Microsoft.SPOT;
using Microsoft.SPOT.Presentation.Media;

namespace GHIElectronics.NETMF.Glide
{
    public static class Glide
    {
        private static Window _mainWindow;

        /// <summary>The window on the screen; the console tells when another one is put there.</summary>
        public static Window MainWindow
        {
            get { return _mainWindow; }
            set
            {
                if (value != _mainWindow)
                    Console.WriteLine("window " + value.Name);
                _mainWindow = value;
            }
        }
    }

    public static class GlideLoader
    {
        /// <summary>
        /// A Glide root holding one Window; its children are Button, TextBox, TextBlock, Image,
        /// DataGrid and ProgressBar, each with Name, X, Y, Width and Height, and Text where it has one.
        /// </summary>
        public static Window LoadWindow(string xml)
        {
            XElement layout = XElement.Parse(xml).Element("Window");
            var window = new Window { Name = (string)layout.Attribute("Name") };
            foreach (XElement element in layout.Elements())
            {
                // Elements other than these six throw here, while Glide's own loader also builds
                // components such as CheckBox and RadioButton.
                DisplayObject child = element.Name.LocalName switch
                {
                    "Button" => new Button(),
                    "TextBox" => new TextBox(),
                    "TextBlock" => new TextBlock(),
                    "Image" => new Image(),
                    "DataGrid" => new DataGrid(),
                    "ProgressBar" => new ProgressBar(),
                    _ => throw new FormatException("Glide has no " + element.Name.LocalName)
                };
                child.Name = (string)element.Attribute("Name");
                child.X = (int)element.Attribute("X");
                child.Y = (int)element.Attribute("Y");
                child.Width = (int)element.Attribute("Width");
                child.Height = (int)element.Attribute("Height");
                if (child is TextObject text)
                    text.Text = (string)element.Attribute("Text") ?? "";
                window.AddChild(child);
            }
            return window;
        }
    }

    public static class GlideTouch
    {
        /// <summary>Starts the touch panel: the board's console begins to read its commands.</summary>
        public static void Initialize()
        {
            Board.Start(Thread.CurrentThread);
        }
    }
}

namespace GHIElectronics.NETMF.Glide.Display
{
    public struct Rectangle
    {
        public int X, Y, Width, Height;
    }

    public delegate void OnTap(object sender);

    public class DisplayObject
    {
        public string Name { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public bool Enabled { get; set; } = true;
        public ushort Alpha { get; set; } = 255;
        public Window Parent { get; set; }
        public Rectangle Rect => new Rectangle { X = X, Y = Y, Width = Width, Height = Height };

        public event OnTap TapEvent;

        internal void Tap()
        {
            TapEvent?.Invoke(this);
        }

        public void Invalidate()
        {
        }
    }

    public class Window : DisplayObject
    {
        internal readonly List<DisplayObject> Children = new List<DisplayObject>();

        public Bitmap BackImage { get; set; }

        public DisplayObject GetChildByName(string name)
        {
            return Children.Find(child => child.Name == name);
        }

        public void AddChild(DisplayObject child)
        {
            child.Parent = this;
            Children.Add(child);
        }

        /// <summary>Removing null, or a child the window has not, does nothing.</summary>
        public void RemoveChild(DisplayObject child)
        {
            Children.Remove(child);
        }

        public void FillRect(Rectangle rect)
        {
        }

        public void Render()
        {
        }
    }
}

namespace GHIElectronics.NETMF.Glide.UI
{
    using GHIElectronics.NETMF.Glide.Display;

    public class TextObject : DisplayObject
    {
        public string Text { get; set; }
    }

    public class Button : TextObject
    {
    }

    public class TextBox : TextObject
    {
    }

    public class TextBlock : TextObject
    {
    }

    public class Image : DisplayObject
    {
        public Image()
        {
        }

        public Image(string name, ushort alpha, int x, int y, int width, int height)
        {
            Name = name;
            Alpha = alpha;
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public Bitmap Bitmap { get; set; }
    }

    public class ProgressBar : DisplayObject
    {
        public int Value { get; set; }
        public int MaxValue { get; set; }
    }

    public class Canvas : DisplayObject
    {
        public void DrawRectangle(Color color, int thickness, int x, int y, int width, int height,
            int xCornerRadius, int yCornerRadius, Color startColor, int startX, int startY,
            Color endColor, int endX, int endY, ushort opacity)
        {
        }

        public void DrawLine(Color color, int thickness, int x0, int y0, int x1, int y1)
        {
        }

        public void Render()
        {
        }
    }

    public class DataGridColumn
    {
        public DataGridColumn(string label, int width)
        {
            Label = label;
            Width = width;
        }

        public string Label { get; }
        public int Width { get; }
    }

    public class DataGridItem
    {
        public DataGridItem(object[] data)
        {
            Data = data;
        }

        public object[] Data { get; }
    }

    public class TapCellEventArgs
    {
        public TapCellEventArgs(int columnIndex, int rowIndex)
        {
            ColumnIndex = columnIndex;
            RowIndex = rowIndex;
        }

        public int ColumnIndex { get; }
        public int RowIndex { get; }
    }

    public delegate void OnTapCell(object sender, TapCellEventArgs args);

    public class DataGrid : DisplayObject
    {
        internal readonly List<DataGridColumn> Columns = new List<DataGridColumn>();
        internal readonly List<DataGridItem> Rows = new List<DataGridItem>();

        public event OnTapCell TapCellEvent;

        public int SelectedIndex { get; set; } = -1;

        public void AddColumn(DataGridColumn column)
        {
            Columns.Add(column);
        }

        public void AddItem(DataGridItem item)
        {
            Rows.Add(item);
        }

        public void Clear()
        {
            Rows.Clear();
            SelectedIndex = -1;
        }

        /// <summary>The row's cells, or null past the last row.</summary>
        public object GetRowData(int index)
        {
            return index >= 0 && index < Rows.Count ? Rows[index].Data : null;
        }

        public void Sort(int columnIndex)
        {
            Rows.Sort((a, b) => string.CompareOrdinal(a.Data[columnIndex].ToString(), b.Data[columnIndex].ToString()));
        }

        public void ScrollTo(int index)
        {
        }

        internal void TapRow(int index)
        {
            // Every tap here reports column 0, whereas Glide reports the column of the cell
            // touched.
            if (GetRowData(index) != null)
                SelectedIndex = index;
            TapCellEvent?.Invoke(this, new TapCellEventArgs(0, index));
        }
    }
}
