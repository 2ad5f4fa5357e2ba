/*
 * Keeps a submenu of up to ten recently used file paths, newest first, and mirrors it in the
 * "RecentFileList" registry subkey as values File1, File2 and so on. The constructor reads the
 * registry and builds the submenu. InsertFile and RemoveFile change the in-memory list, rewrite
 * the registry and rebuild the items. Clicking an item raises MenuClick only when the file still
 * exists; otherwise the entry is dropped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace CALVOZO
{
    /// <summary>
    /// 最近打开文件列表：文件菜单中的子菜单，最新的在前，保存在程序注册表分支下
    /// </summary>
    public class RecentFileList : MenuItem
    {
        /// <summary>
        /// 单击最近文件的事件参数
        /// </summary>
        public class MenuClickEventArgs : EventArgs
        {
            public MenuClickEventArgs(string filepath)
            {
                Filepath = filepath;
            }

            public string Filepath { get; private set; }
        }

        /// <summary>
        /// 注册表子项名称
        /// </summary>
        private const string RegistrySubKey = "RecentFileList";

        /// <summary>
        /// 最多保存的文件数
        /// </summary>
        private const int MaxNumberOfFiles = 10;

        /// <summary>
        /// 文件路径，最新的在前
        /// </summary>
        private List<string> m_lstFilePath = new List<string>();

        /// <summary>
        /// 单击一个存在的文件
        /// </summary>
        public event EventHandler<MenuClickEventArgs> MenuClick;

        /// <summary>
        /// Load must run before RefreshMenu, because the submenu is built only from m_lstFilePath.
        /// With no stored files the menu starts disabled.
        /// </summary>
        public RecentFileList()
        {
            Load();
            RefreshMenu();
        }

        /// <summary>
        /// 插入文件（已存在则移到最前）
        /// </summary>
        /// <param name="filepath">文件路径</param>
        public void InsertFile(string filepath)
        {
            if (string.IsNullOrEmpty(filepath))
            {
                return;
            }
            // Paths are compared case-insensitively, so "C:\a.dat" and "c:\A.DAT" count as one
            // entry. The new spelling is the one kept, at the front.
            m_lstFilePath.RemoveAll(p => string.Equals(p, filepath, StringComparison.OrdinalIgnoreCase));
            m_lstFilePath.Insert(0, filepath);
            // Only the newest ten are kept: after an eleventh insert the list has 11 entries, and
            // RemoveRange(10, 1) drops the oldest.
            if (m_lstFilePath.Count > MaxNumberOfFiles)
            {
                m_lstFilePath.RemoveRange(MaxNumberOfFiles, m_lstFilePath.Count - MaxNumberOfFiles);
            }
            // Every insert rewrites the registry at once, so the list survives even if the program
            // ends without closing normally.
            Save();
            RefreshMenu();
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="filepath">文件路径</param>
        public void RemoveFile(string filepath)
        {
            // RemoveAll returns how many entries matched. The registry and the menu are rewritten
            // only when at least one was removed, so a path that is not listed costs nothing.
            if (m_lstFilePath.RemoveAll(p => string.Equals(p, filepath, StringComparison.OrdinalIgnoreCase)) > 0)
            {
                Save();
                RefreshMenu();
            }
        }

        /// <summary>
        /// 重建子菜单
        /// </summary>
        private void RefreshMenu()
        {
            Items.Clear();
            // Each header is "_" plus the 1-based position plus the path, so the digit becomes the
            // access key. Example: "C:\my_data.dat" at index 2 shows as "_3 C:\my__data.dat".
            for (int i = 0; i < m_lstFilePath.Count; i++)
            {
                // A single '_' would be taken as an access key, so the path's own are doubled.
                MenuItem item = new MenuItem
                {
                    Header = string.Format("_{0} {1}", i + 1, m_lstFilePath[i].Replace("_", "__")),
                    Tag = m_lstFilePath[i]
                };
                item.Click += Item_Click;
                Items.Add(item);
            }
            // An empty list leaves the File submenu greyed out rather than opening an empty popup.
            IsEnabled = m_lstFilePath.Count > 0;
        }

        private void Item_Click(object sender, RoutedEventArgs e)
        {
            // The Tag holds the raw path, not the escaped header text, so this value can be passed
            // on directly.
            string filepath = (string)((MenuItem)sender).Tag;
            //文件已不存在则从列表删除
            if (!File.Exists(filepath))
            {
                // RemoveFile rebuilds Items while this click is still being handled, so the
                // clicked item is no longer in the menu afterwards.
                RemoveFile(filepath);
                return;
            }
            // Without subscribers the click is simply ignored.
            if (MenuClick != null)
            {
                MenuClick(this, new MenuClickEventArgs(filepath));
            }
        }

        /// <summary>
        /// 从注册表读取
        /// </summary>
        private void Load()
        {
            // The list is cleared first, so if no application key is returned (null) the list
            // stays empty.
            m_lstFilePath.Clear();
            RegistryKey appKey = CRegeditOpt.GetCurrentAppRegistryKey();
            if (appKey == null)
            {
                return;
            }
            RegistryKey key = appKey.OpenSubKey(RegistrySubKey);
            if (key != null)
            {
                // Values are read as File1 to File10 in order. Reading stops at the first missing
                // or empty value, so a gap hides every later entry.
                for (int i = 1; i <= MaxNumberOfFiles; i++)
                {
                    string filepath = key.GetValue("File" + i) as string;
                    if (string.IsNullOrEmpty(filepath))
                    {
                        break;
                    }
                    m_lstFilePath.Add(filepath);
                }
                key.Close();
            }
            appKey.Close();
        }

        /// <summary>
        /// 写入注册表
        /// </summary>
        private void Save()
        {
            RegistryKey appKey = CRegeditOpt.GetCurrentAppRegistryKey();
            if (appKey == null)
            {
                return;
            }
            // The whole subkey is deleted (false: no error if it is absent) and recreated. This
            // removes stale values; for example, when the list shrinks from five to four, File5
            // disappears.
            appKey.DeleteSubKey(RegistrySubKey, false);
            RegistryKey key = appKey.CreateSubKey(RegistrySubKey);
            for (int i = 0; i < m_lstFilePath.Count; i++)
            {
                key.SetValue("File" + (i + 1), m_lstFilePath[i]);
            }
            key.Close();
            appKey.Close();
        }
    }
}
