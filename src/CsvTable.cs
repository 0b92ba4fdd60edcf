/*
 * Loads one table from a text asset. The header row is matched by reflection to public fields of
 * the row class, and each later row becomes a new object. Objects keep file order, and each row is
 * also indexed by its trimmed first cell. A missing asset logs an error and leaves the table
 * empty. Lookups of an absent key return default, which is null for class rows.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// One data table loaded from Resources/Csv/&lt;name&gt;: the header row names the row class's fields,
/// each later row is one object, keyed by its first column.
/// </summary>
public class CsvTable<T> where T : new() {
	public List<T> Objects = new List<T> ();
	Dictionary<string, T> _byKey = new Dictionary<string, T> ();

	public CsvTable (string name) {
		TextAsset asset = Resources.Load<TextAsset> ("Csv/" + name);
		if (asset == null) {
			Debug.LogError ("Can't find table: " + name);
			return;
		}
		Parse (asset.text);
	}

	public T this [int index] {
		get { return Objects [index]; }
	}

	public T GetObject (int id) {
		return GetObject (id.ToString ());
	}

	public T GetObject (string key) {
		T row;
		return key != null && _byKey.TryGetValue (key, out row) ? row : default (T);
	}

	void Parse (string text) {
		string[] lines = text.Replace ("\r", "").Split ('\n');
		string[] header = lines [0].Split (',');
		// A header name with no public field of that exact name gets a null entry, and its column
		// is ignored.
		FieldInfo[] fields = new FieldInfo[header.Length];
		for (int i = 0; i < header.Length; i++) {
			fields [i] = typeof(T).GetField (header [i].Trim ());
		}
		for (int l = 1; l < lines.Length; l++) {
			if (lines [l].Trim ().Length == 0)
				continue;
			List<string> cells = SplitLine (lines [l]);
			T row = new T ();
			// A short row leaves its remaining fields at their defaults; extra cells beyond the
			// header are dropped.
			for (int i = 0; i < fields.Length && i < cells.Count; i++) {
				if (fields [i] != null)
					fields [i].SetValue (row, ParseValue (fields [i].FieldType, cells [i]));
			}
			Objects.Add (row);
			// With duplicate keys, both rows stay in Objects, but lookup returns the later one.
			_byKey [cells [0].Trim ()] = row;
		}
	}

	/// <summary>
	/// Splits on commas; a cell in double quotes may hold commas.
	/// </summary>
	static List<string> SplitLine (string line) {
		List<string> cells = new List<string> ();
		System.Text.StringBuilder cell = new System.Text.StringBuilder ();
		bool quoted = false;
		foreach (char c in line) {
			// A double quote only toggles quoting and is itself dropped. For example, a,"b,c",d
			// splits into a, then b,c, then d.
			if (c == '"')
				quoted = !quoted;
			else if (c == ',' && !quoted) {
				cells.Add (cell.ToString ());
				cell.Length = 0;
			} else
				cell.Append (c);
		}
		cells.Add (cell.ToString ());
		return cells;
	}

	static object ParseValue (Type type, string text) {
		text = text.Trim ();
		if (type == typeof(string))
			return text;
		// String cells have already returned, so only empty non-string cells get here: 0 or false
		// for value types, null otherwise.
		if (text.Length == 0)
			return type.IsValueType ? Activator.CreateInstance (type) : null;
		if (type == typeof(bool))
			return text == "1" || text.Equals ("true", StringComparison.OrdinalIgnoreCase);
		// The invariant culture makes "1.5" parse with a dot whatever the machine's locale. Text
		// that can't convert, such as "3.0" for an int field, throws while the table loads.
		return Convert.ChangeType (text, type, CultureInfo.InvariantCulture);
	}
}
