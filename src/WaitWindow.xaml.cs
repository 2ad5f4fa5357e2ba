/*
 * Shows a waiting prompt whose trailing dots grow by one each second and wrap after five. Loading
 * starts the show storyboard and StartClock, which runs ContinueFetch on a background thread. Each
 * cycle updates the text through the dispatcher and schedules the next one. The cycles stop once
 * the Closed handler has set bClosed, and that handler also swaps in the hide storyboard.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Threading;

namespace CALVOZO
{
    /// <summary>
    /// WaitWindow.xaml 的交互逻辑
    /// </summary>
    public partial class WaitWindow : Window
    {
        Storyboard showClockFaceStoryboard;
        Storyboard hideClockFaceStoryboard;
        private string Prompt = "正在执行任务中,请稍后.....";
        /// <summary>
        /// Volatile because the Closed handler writes it on the UI thread while ContinueFetch reads
        /// it on background threads.
        /// </summary>
        private volatile bool bClosed = false;
        public string PromptStr
        {
            get { return Prompt; }
            set { Prompt = value; }
        }
        public WaitWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // setup storyboards
            showClockFaceStoryboard = (Storyboard)Resources["ShowClockFaceStoryboard"];
            hideClockFaceStoryboard = (Storyboard)Resources["HideClockFaceStoryboard"];

            // add a handler for the window's Closed event
            Closed += delegate
            {
                bClosed = true;
                showClockFaceStoryboard.Stop(this);
                hideClockFaceStoryboard.Begin(this);
            };
            // A PromptStr value set after loading shows up only at the next one-second update,
            // with a dot added or the dots trimmed.
            tbPrompt.Text = Prompt;
            showClockFaceStoryboard.Begin(this);
            StartClock();
        }

        void HideClockFaceStoryboard_Completed(object sender, EventArgs e)
        {
            
        }

        public void StartClock()
        {
            StartClockHandler startHandler = new StartClockHandler(ContinueFetch);
            // Calling BeginInvoke on the delegate runs ContinueFetch on a thread-pool thread, so
            // its one-second sleep does not block the UI.
            startHandler.BeginInvoke(null, null);
        }
        public delegate void StartClockHandler();

        /// <summary>
        /// 提示文字结尾增加.
        /// </summary>
        private void ContinueFetch()
        {
            // Each cycle waits one second, then queues the text change on the UI thread and starts
            // the next cycle, until the window has closed.
            Thread.Sleep(1000);
            if (bClosed)
            {
                return;
            }

            tbPrompt.Dispatcher.BeginInvoke(new Action(
                       () =>
                       {
                           Prompt = NewPrompt;
                           tbPrompt.Text = Prompt;
                       }),null);

            StartClockHandler startHandler = new StartClockHandler(ContinueFetch);
            startHandler.BeginInvoke(null, null);
            
        }

        /// <summary>
        /// 计算提示文字.后面有几个点
        /// </summary>
        private int PromptWaitNum
        {
            get
            {
                // -1 marks a null or empty prompt. Otherwise the dot count is the prompt's length
                // minus its trimmed length; for example, a prompt ending in three dots gives 3.
                if (String.IsNullOrEmpty(Prompt))
                {
                    return -1;
                }
                string trimmed = Prompt.TrimEnd('.');
                return Prompt.Length - trimmed.Length;
            }
        }

        /// <summary>
        /// 增加一个点
        /// </summary>
        private string NewPrompt
        {
            get
            {
                int dotCount = PromptWaitNum;
                if (dotCount == -1)
                {
                    return "正在执行任务中,请稍后";
                }
                // Example with the default prompt's five dots: the next value has none, then one
                // dot is added per second until there are five again. An empty prompt resets to
                // the default text with no dots.
                if (dotCount >= 5)
                {
                    return Prompt.TrimEnd('.');
                }
                return Prompt + ".";
            }
        }
    }
}
