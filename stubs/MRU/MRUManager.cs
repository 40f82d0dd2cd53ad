// Stand-in for an outside most-recently-used-files helper: keeps a list of full file paths,
// newest first, under HKEY_CURRENT_USER\<registry path>\MRU (string values File1..FileN) and
// shows it as the submenu of the owner's Recent menu item ("&1 name", ...). Choosing an entry
// calls IMRUClient.OpenMRUFile with the full path. Entries under CurrentDir show relative to it;
// display names longer than MaxDisplayNameLength are shortened with "..." in the middle. The
// Recent item is disabled while the list is empty.
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace TheGrid
{
	public interface IMRUClient
	{
		void OpenMRUFile(string fileName);
	}

	public class MRUManager
	{
		private IMRUClient owner;
		private MenuItem mruItem;
		private string regPath;
		private ArrayList files = new ArrayList();
		private string currentDir = "";
		private int maxMRULength = 10;
		private int maxDisplayNameLength = 40;

		public string CurrentDir
		{
			get { return currentDir; }
			set
			{
				currentDir = value == null ? "" : value.TrimEnd(Path.DirectorySeparatorChar);
				RefreshMenu();
			}
		}

		public int MaxMRULength
		{
			get { return maxMRULength; }
			set
			{
				maxMRULength = value;
				Trim();
				RefreshMenu();
			}
		}

		public int MaxDisplayNameLength
		{
			get { return maxDisplayNameLength; }
			set
			{
				maxDisplayNameLength = value;
				RefreshMenu();
			}
		}

		public void Initialize(IMRUClient owner, MenuItem mruItem, string registryPath)
		{
			this.owner = owner;
			this.mruItem = mruItem;
			regPath = registryPath + "\\MRU";
			files.Clear();
			RegistryKey key = Registry.CurrentUser.OpenSubKey(regPath);
			if (key != null)
			{
				string file;
				for (int i = 1; (file = key.GetValue("File" + i) as string) != null; i++)
				{
					files.Add(file);
				}
				key.Close();
			}
			Trim();
			RefreshMenu();
		}

		public void Add(string path)
		{
			path = Path.GetFullPath(path);
			files.Remove(path);
			files.Insert(0, path);
			Trim();
			Save();
			RefreshMenu();
		}

		public void Remove(string path)
		{
			files.Remove(Path.GetFullPath(path));
			Save();
			RefreshMenu();
		}

		private void Trim()
		{
			if (files.Count > maxMRULength)
			{
				files.RemoveRange(maxMRULength, files.Count - maxMRULength);
			}
		}

		private void Save()
		{
			Registry.CurrentUser.DeleteSubKeyTree(regPath, false);
			RegistryKey key = Registry.CurrentUser.CreateSubKey(regPath);
			for (int i = 0; i < files.Count; i++)
			{
				key.SetValue("File" + (i + 1), (string)files[i]);
			}
			key.Close();
		}

		private void RefreshMenu()
		{
			if (mruItem == null)
			{
				return;
			}
			mruItem.MenuItems.Clear();
			for (int i = 0; i < files.Count; i++)
			{
				mruItem.MenuItems.Add("&" + (i + 1) + " " + DisplayName((string)files[i]), new EventHandler(OnMRUClick));
			}
			mruItem.Enabled = files.Count > 0;
		}

		private string DisplayName(string path)
		{
			string name = path;
			if (currentDir.Length > 0 && path.StartsWith(currentDir + Path.DirectorySeparatorChar, StringComparison.Ordinal))
			{
				name = path.Substring(currentDir.Length + 1);
			}
			if (name.Length > maxDisplayNameLength && maxDisplayNameLength > 3)
			{
				int keep = maxDisplayNameLength - 3;
				int left = keep / 2;
				name = name.Substring(0, left) + "..." + name.Substring(name.Length - (keep - left));
			}
			return name;
		}

		private void OnMRUClick(object sender, EventArgs e)
		{
			string file = (string)files[((MenuItem)sender).Index];
			owner.OpenMRUFile(file);
		}
	}
}
