// Test stand-ins for the WPF, WinForms and toolkit members that the linked src files touch.
// WPF is not referenced by this project, so these names collide with nothing. Only what the
// linked files call is declared.
using System.Collections.Generic;

namespace System.Windows
{
    public class Application
    {
        public static Application Current { get; set; } = new Application();

        public Window MainWindow { get; set; }

        /// <summary>Resource look-ups give back the key, so messages show which key was used.</summary>
        public object FindResource(object resourceKey)
        {
            return resourceKey;
        }
    }

    public class Window
    {
    }

    public enum MessageBoxButton { OK, OKCancel, YesNoCancel, YesNo }

    public enum MessageBoxImage { None = 0, Error = 16, Information = 64 }

    public static class MessageBox
    {
        /// <summary>Texts of the message boxes the code under test showed.</summary>
        public static readonly List<string> Shown = new List<string>();

        public static void Show(string text, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            Shown.Add(text);
        }
    }
}

// Named by unused using lines of CAlgorithm.cs.
namespace System.Windows.Controls { }
namespace System.Printing { }

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A, R, G, B;

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }

        public override string ToString()
        {
            return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", A, R, G, B);
        }
    }

    public static class Colors
    {
        public static Color Black { get { return Color.FromArgb(255, 0, 0, 0); } }
    }
}

namespace System.Windows.Media.Imaging
{
    public class WriteableBitmap { }

    public class BitmapFrame
    {
        public static BitmapFrame Create(WriteableBitmap source) { return new BitmapFrame(); }
    }

    public class PngBitmapEncoder
    {
        public List<BitmapFrame> Frames { get; } = new List<BitmapFrame>();

        public void Save(IO.Stream stream) { }
    }
}

namespace System.Windows.Forms
{
    public enum DialogResult { None, OK, Cancel }

    public class FolderBrowserDialog
    {
        public string SelectedPath { get; set; }

        public DialogResult ShowDialog() { return DialogResult.Cancel; }
    }
}

namespace Microsoft.Win32
{
    /// <summary>
    /// The next ShowDialog answers NextResult and, when that is true, takes NextFileName.
    /// </summary>
    public class SaveFileDialog
    {
        public static bool? NextResult;
        public static string NextFileName;

        public string Title { get; set; }
        public string FileName { get; set; }
        public string Filter { get; set; }
        public string DefaultExt { get; set; }
        public bool ValidateNames { get; set; }
        public bool AddExtension { get; set; }
        public bool CheckFileExists { get; set; }
        public bool CheckPathExists { get; set; }
        public bool CreatePrompt { get; set; }
        public bool OverwritePrompt { get; set; }

        public bool? ShowDialog()
        {
            if (NextResult == true)
            {
                FileName = NextFileName;
            }
            return NextResult;
        }
    }
}

namespace Xceed.Wpf.Toolkit
{
    public class ColorItem
    {
        public ColorItem(System.Windows.Media.Color? color, string name) { }
    }
}
