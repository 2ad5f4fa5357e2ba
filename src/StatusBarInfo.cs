/*
 * Holds the status bar's prompt text, progress value and progress visibility.
 */
using System.Windows;
using System.Windows.Controls;

namespace CALVOZO
{
    public class StatusBarInfo
    {
        public string PromptLabel { get; set; }
        public double ValueProgress { get; set; }
        public Visibility VisibleProgress { get; set; }
    }
}
