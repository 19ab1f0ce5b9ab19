// Stand-in for SmartFoxServer's client API (Sfs2X, a library that isn't here): SFSObject as a typed key-value object.
using System.Collections.Generic;

namespace Sfs2X.Entities.Data
{
	public interface ISFSObject
	{
		string GetUtfString(string key);
		int GetInt(string key);
		float GetFloat(string key);
		void PutUtfString(string key, string val);
		void PutInt(string key, int val);
	}

	public class SFSObject : ISFSObject
	{
		readonly Dictionary<string, object> data = new Dictionary<string, object>();

		// A missing key reads as the type's default; a value of another type throws InvalidCastException.
		public string GetUtfString(string key) { object v; return data.TryGetValue(key, out v) ? (string)v : null; }
		public int GetInt(string key) { object v; return data.TryGetValue(key, out v) ? (int)v : 0; }
		public float GetFloat(string key) { object v; return data.TryGetValue(key, out v) ? (float)v : 0f; }
		public void PutUtfString(string key, string val) { data[key] = val; }
		public void PutInt(string key, int val) { data[key] = val; }
	}
}
