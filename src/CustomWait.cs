using System;
using System.Windows;
using System.Threading;

namespace CALVOZO
{
    /// <summary>
    /// This shows WaitWindow on its own STA background thread, so the window keeps painting while
    /// the UI thread is busy with the long operation. Only one window is open at a time, guarded by
    /// B_WINDOW_CLOSED.
    /// </summary>
    public class CustomWait
    {
        //静态变量 
        private static CustomWait _instance;
        private static readonly object syncLock = new Object();

        // 定义全局变量
        private static bool B_WINDOW_CLOSED = true;//默认为true,此时在程序没有打开WaitWindow时可放心关闭
        private static volatile WaitWindow waitWinow;
        private Thread waitThread = null;
        private string waitPrompt = null;

        /// <summary>
        ///构造函数
        /// </summary>
        private CustomWait()
        {
        }

        /// <summary>
        /// 单例对象
        /// </summary>
        public static CustomWait Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (syncLock)
                    {
                        if (_instance == null)
                        {
                            _instance = new CustomWait();
                        }
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// User调用的
        /// </summary>
        public static void Start()
        {
            // A second Start while the window is open is ignored, and the flag is not synchronised
            // across threads. Start and Stop do not nest: one Stop closes the window no matter how
            // many Starts came before it.
            if (!B_WINDOW_CLOSED)
                return;
            Instance.CreateWaitWindow();
            B_WINDOW_CLOSED = false;
        }

        /// <summary>
        /// User调用的
        /// </summary>
        public static void Start(string prompt)
        {
            if (!B_WINDOW_CLOSED)
                return;
            Instance.CreateWaitWindow(prompt);
            B_WINDOW_CLOSED = false;
        }

        /// <summary>
        /// User调用的
        /// </summary>
        public static void Stop()
        {
            // Waits until ShowWaitWindow has assigned waitWinow, or its thread has ended. If Stop
            // ran while waitWinow was still null, CloseWaitWindow would return and the window would
            // stay open.
            while (waitWinow == null && Instance.waitThread != null && Instance.waitThread.IsAlive)
            {
                System.Threading.Thread.Sleep(10);
            }
            Instance.CloseWaitWindow();
            B_WINDOW_CLOSED = true;
        }

        /// <summary>
        /// User调用的
        /// </summary>
        public static bool IsRunning()
        {
            return Instance.IsWorking();
        }

        /// <summary>
        /// 建立新活动
        /// </summary>
        public void CreateWaitWindow(string prompt)
        {
            waitWinow = null;
            waitPrompt = prompt;
            waitThread = new Thread(ShowWaitWindow);
            // WPF windows require an STA thread. IsBackground keeps this thread from holding the
            // process open after the main window exits.
            waitThread.SetApartmentState(ApartmentState.STA);
            waitThread.IsBackground = true;
            waitThread.Start();
            System.Threading.Thread.Sleep(100);
        }

        /// <summary>
        /// 建立新活动
        /// </summary>
        public void CreateWaitWindow()
        {
            waitWinow = null;
            waitPrompt = null;
            waitThread = new Thread(ShowWaitWindow);
            waitThread.SetApartmentState(ApartmentState.STA);
            waitThread.IsBackground = true;
            waitThread.Start();           
            System.Threading.Thread.Sleep(100);
        }

        /// <summary>
        /// 新线程调用
        /// </summary>
        private void ShowWaitWindow()
        {
            try
            {
                waitWinow = new WaitWindow();
                if (waitPrompt != null)
                {
                    waitWinow.PromptStr = waitPrompt;
                }
                waitWinow.ShowDialog();
            }
            catch (Exception ex)
            {
                // The window is null when its constructor threw, and ResetAbort throws unless an
                // abort is pending.
                if (waitWinow != null)
                {
                    waitWinow.Close();
                }
                if (ex is ThreadAbortException)
                {
                    Thread.ResetAbort();
                }
            }

        }

        /// <summary>
        /// 关闭WaitWindow
        /// </summary>
        private void CloseWaitWindow()
        {
            if (waitWinow == null)
            {
                return;
            }

            // The window belongs to the wait thread's dispatcher, so Close has to be marshalled
            // there; calling it directly from another thread would throw. The window is taken
            // now, because a Start before the close runs puts a new one in waitWinow.
            WaitWindow window = waitWinow;
            window.Dispatcher.BeginInvoke(new Action(() =>
            {
                window.Close();
            }), null);          
        }

        /// <summary>
        /// 获取是否还打开
        /// </summary>
        private bool IsWorking()
        {
            if (CustomWait.B_WINDOW_CLOSED == true || waitThread == null)
            {
                return false;
            }

            // Stopped is a flag bit, so it is tested with a mask. The thread counts as running
            // until ShowDialog returns and the thread ends.
            if ((waitThread.ThreadState & System.Threading.ThreadState.Stopped) == 0x0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
