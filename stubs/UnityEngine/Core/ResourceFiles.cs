// Stand-in for Unity's asset database behind Resources (not Unity API): an index of the files in every folder named
// "Resources" under the game's src/ folder. src/ is UNITY_RESOURCES_ROOT, else found by walking up from the program's
// folder and the current directory to a folder holding src/Assembly-CSharp.csproj.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	internal static class ResourceFiles
	{
		static Dictionary<string, List<string>> s_Index;
		static string s_Root;
		static bool s_RootSearched;

		internal static void Reset()
		{
			s_Index = null;
			s_Root = null;
			s_RootSearched = false;
		}

		internal static string SourceRoot
		{
			get
			{
				if (s_RootSearched) return s_Root;
				s_RootSearched = true;
				string env = Environment.GetEnvironmentVariable("UNITY_RESOURCES_ROOT");
				if (!string.IsNullOrEmpty(env) && Directory.Exists(env)) return s_Root = Path.GetFullPath(env);
				foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
				{
					for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
					{
						if (File.Exists(Path.Combine(d.FullName, "src", "Assembly-CSharp.csproj"))) return s_Root = Path.Combine(d.FullName, "src");
						if (File.Exists(Path.Combine(d.FullName, "Assembly-CSharp.csproj"))) return s_Root = d.FullName;
					}
				}
				return null;
			}
		}

		internal static bool IsText(string ext)
		{
			return ext == ".txt" || ext == ".json" || ext == ".csv" || ext == ".bytes" || ext == ".xml";
		}

		static Dictionary<string, List<string>> Index
		{
			get
			{
				if (s_Index != null) return s_Index;
				s_Index = new Dictionary<string, List<string>>();
				if (SourceRoot != null) Scan(new DirectoryInfo(SourceRoot));
				return s_Index;
			}
		}

		static void Scan(DirectoryInfo dir)
		{
			foreach (DirectoryInfo sub in dir.GetDirectories())
			{
				if (sub.Name == "bin" || sub.Name == "obj" || sub.Name.StartsWith(".")) continue;
				if (sub.Name == "Resources") AddFolder(sub);
				Scan(sub);
			}
		}

		static void AddFolder(DirectoryInfo folder)
		{
			foreach (FileInfo f in folder.GetFiles("*", SearchOption.AllDirectories))
			{
				string ext = f.Extension.ToLowerInvariant();
				if (ext == ".cs" || ext == ".meta") continue;
				string rel = Path.GetRelativePath(folder.FullName, f.FullName).Replace('\\', '/');
				string key = rel.Substring(0, rel.Length - f.Extension.Length).ToLowerInvariant();
				List<string> list;
				if (!s_Index.TryGetValue(key, out list)) s_Index[key] = list = new List<string>();
				list.Add(f.FullName);
			}
		}

		internal static List<string> Find(string key)
		{
			List<string> list;
			return Index.TryGetValue(key, out list) ? list : new List<string>();
		}

		internal static IEnumerable<string> KeysUnder(string folder)
		{
			string prefix = folder.Length == 0 ? "" : folder + "/";
			List<string> keys = new List<string>();
			foreach (string key in Index.Keys) if (key.StartsWith(prefix, StringComparison.Ordinal)) keys.Add(key);
			keys.Sort(StringComparer.Ordinal);
			return keys;
		}
	}
}
