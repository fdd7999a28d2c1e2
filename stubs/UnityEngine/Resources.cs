// Stand-in for the Unity engine: Resources, the assets the host registered with Host.AddResource.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path)
		{
			Host.resources.TryGetValue(path, out Object asset);
			return asset;
		}

		// Assets directly under the folder that are of the type (for a GameObject: that carry a component of it), by path.
		public static Object[] LoadAll(string path, Type type)
		{
			var paths = new List<string>();
			foreach (string key in Host.resources.Keys)
				if (key.StartsWith(path + "/", StringComparison.Ordinal) && key.IndexOf('/', path.Length + 1) < 0)
					paths.Add(key);
			paths.Sort(StringComparer.Ordinal);
			var found = new List<Object>();
			foreach (string key in paths)
			{
				Object asset = Host.resources[key];
				if (type.IsInstanceOfType(asset))
					found.Add(asset);
				else if (asset is GameObject go && go.GetComponent(type) != null)
					found.Add(go.GetComponent(type));
			}
			return found.ToArray();
		}
	}
}
