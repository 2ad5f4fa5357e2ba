using System;
using System.IO;
using System.IO.Packaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Xps.Packaging;

namespace CALVOZO
{
    /// <summary>
    /// 打印预览窗口：显示内存中的XPS报告
    /// </summary>
    public partial class PrintPreviewWindow : Window
    {
        /// <summary>
        /// 内存中的XPS文档
        /// </summary>
        private XpsStream m_xpsStream;

        /// <summary>
        /// The printer and its settings chosen in the print settings dialog; null until one is chosen.
        /// </summary>
        public static System.Printing.PrintQueue PrintQueue;
        public static System.Printing.PrintTicket PrintTicket;

        public PrintPreviewWindow(MemoryStream ms)
        {
            InitializeComponent();
            m_xpsStream = new XpsStream(ms);
            documentViewer.Document = m_xpsStream.Document;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            m_xpsStream.Close();
        }

        /// <summary>
        /// 打印内存中的XPS报告
        /// </summary>
        /// <param name="ms">XPS数据</param>
        /// <param name="description">打印队列中显示的名称</param>
        public static void PrintDocument(MemoryStream ms, string description)
        {
            XpsStream xpsStream = new XpsStream(ms);
            PrintDialog dlg = new PrintDialog();
            if (PrintQueue != null)
            {
                dlg.PrintQueue = PrintQueue;
                dlg.PrintTicket = PrintTicket;
            }
            if (dlg.ShowDialog() == true)
            {
                dlg.PrintDocument(xpsStream.Document.DocumentPaginator, description);
            }
            xpsStream.Close();
        }

        /// <summary>
        /// An XPS package read from a stream; the package is registered under a unique URI while
        /// the document is in use, as XpsDocument needs.
        /// </summary>
        private class XpsStream
        {
            private MemoryStream m_ms;
            private Package m_package;
            private Uri m_packageUri;
            private XpsDocument m_xpsDocument;

            public XpsStream(MemoryStream ms)
            {
                m_ms = ms;
                m_ms.Position = 0;
                m_package = Package.Open(m_ms);
                m_packageUri = new Uri("memorystream://" + Guid.NewGuid().ToString("N") + ".xps");
                PackageStore.AddPackage(m_packageUri, m_package);
                m_xpsDocument = new XpsDocument(m_package, CompressionOption.Maximum, m_packageUri.AbsoluteUri);
                Document = m_xpsDocument.GetFixedDocumentSequence();
            }

            public FixedDocumentSequence Document { get; private set; }

            public void Close()
            {
                m_xpsDocument.Close();
                PackageStore.RemovePackage(m_packageUri);
                m_package.Close();
                m_ms.Dispose();
            }
        }
    }
}
