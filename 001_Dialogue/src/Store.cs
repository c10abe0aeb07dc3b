/*
 * Freeze turns a value into an XML element tree through the recursive ToXml and writes it without
 * formatting. Thaw parses the text and rebuilds the value through FromXml. Each element is named
 * by a tag from the types table. A Hashtable becomes item elements that each hold a key and a
 * value, and an array records its element tag in a type attribute. Vector3 and Quaternion keep
 * their public float fields as attributes. String contents pass through Escape and Unescape.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// Turns stored data into XML text and back. Freeze handles nested Hashtables, strings, bools, ints,
/// longs, floats, Vector3, Quaternion and arrays of these; enums are stored as int
/// and come back as int. In strings, '%', '#' and control characters other than tab and newline are
/// written as %XX, so the text never holds Storage's "###" separator.
/// </summary>
public static class Store {
	/// <summary>
	/// Tag-to-type table. TagOf reads it backwards and FromXml reads it forwards, so a type can
	/// only be frozen if it is listed here.
	/// </summary>
	private static readonly Dictionary<string, Type> types = new Dictionary<string, Type> {
		{ "string", typeof(string) }, { "bool", typeof(bool) }, { "int", typeof(int) }, { "long", typeof(long) },
		{ "float", typeof(float) }, { "Vector3", typeof(Vector3) }, { "Quaternion", typeof(Quaternion) },
		{ "Hashtable", typeof(Hashtable) }, { "object", typeof(object) },
	};

	public static string Freeze(object value) {
		// With formatting disabled, no indentation or newlines are added inside string elements,
		// so their text thaws unchanged.
		return ToXml(value).ToString(SaveOptions.DisableFormatting);
	}

	public static object Thaw(string text) {
		// PreserveWhitespace keeps string values such as " " or "a\n" intact; without it,
		// whitespace-only values would be dropped.
		return FromXml(XElement.Parse(text, LoadOptions.PreserveWhitespace));
	}

	/// <summary>
	/// Enums share the int tag, which is why they thaw as int. A type that is not listed, such as
	/// double, throws.
	/// </summary>
	private static string TagOf(Type type) {
		if (type.IsEnum) return "int";
		foreach (KeyValuePair<string, Type> pair in types) {
			if (pair.Value == type) return pair.Key;
		}
		throw new ArgumentException("Store cannot freeze a " + type);
	}

	private static XElement ToXml(object value) {
		// null gets its own element, so null keys or values in Hashtables and arrays come back as
		// null.
		if (value == null) return new XElement("null");
		if (value is Enum) value = Convert.ToInt32(value);
		if (value is Array) {
			// The element tag lets even an empty array thaw with the right type: int[] {1, 2}
			// gives <array type="int"><int>1</int><int>2</int></array>.
			XElement array = new XElement("array", new XAttribute("type", TagOf(value.GetType().GetElementType())));
			foreach (object item in (Array)value) array.Add(ToXml(item));
			return array;
		}
		XElement e = new XElement(TagOf(value.GetType()));
		if (value is Hashtable) {
			// The key element comes before the value element, and FromXml relies on that order.
			foreach (DictionaryEntry entry in (Hashtable)value) e.Add(new XElement("item", ToXml(entry.Key), ToXml(entry.Value)));
		}
		else if (value is string) e.Add(Escape((string)value));
		else if (value is float) e.Add(((float)value).ToString("R", CultureInfo.InvariantCulture));
		else if (value is IConvertible) e.Add(Convert.ToString(value, CultureInfo.InvariantCulture));
		else {
			// The remaining listed types are stored as attributes of their public float fields:
			// Vector3(1, 2, 3) gives <Vector3 x="1" y="2" z="3" />.
			foreach (FieldInfo f in value.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
				// "R" gives round-trip text, so the float thaws to the same value.
				if (f.FieldType == typeof(float)) e.Add(new XAttribute(f.Name, ((float)f.GetValue(value)).ToString("R", CultureInfo.InvariantCulture)));
			}
		}
		return e;
	}

	private static object FromXml(XElement e) {
		string tag = e.Name.LocalName;
		switch (tag) {
			case "null": return null;
			case "string": return Unescape(e.Value);
			case "bool": return bool.Parse(e.Value);
			case "int": return int.Parse(e.Value, CultureInfo.InvariantCulture);
			case "long": return long.Parse(e.Value, CultureInfo.InvariantCulture);
			case "float": return float.Parse(e.Value, CultureInfo.InvariantCulture);
			case "Hashtable":
				Hashtable ht = new Hashtable();
				foreach (XElement item in e.Elements("item")) {
					List<XElement> pair = new List<XElement>(item.Elements());
					// The first child of an item is the key and the second is the value.
					ht[FromXml(pair[0])] = FromXml(pair[1]);
				}
				return ht;
			case "array":
				List<XElement> items = new List<XElement>(e.Elements());
				// The array's element type comes from the type attribute, so each thawed item must
				// fit it; an object array takes any item.
				Array array = Array.CreateInstance(types[(string)e.Attribute("type")], items.Count);
				for (int i = 0; i < items.Count; i++) array.SetValue(FromXml(items[i]), i);
				return array;
		}
		// Any tag left here is a struct that is rebuilt from its attributes.
		if (!types.ContainsKey(tag)) throw new FormatException("Store cannot thaw a " + tag);
		object value = Activator.CreateInstance(types[tag]);
		foreach (XAttribute a in e.Attributes()) {
			// Each attribute must name a public float field of the boxed struct; fields with no
			// attribute stay zero.
			value.GetType().GetField(a.Name.LocalName).SetValue(value, float.Parse(a.Value, CultureInfo.InvariantCulture));
		}
		return value;
	}

	private static string Escape(string s) {
		StringBuilder sb = new StringBuilder(s.Length);
		foreach (char c in s) {
			// "50%#" becomes "50%25%23" and '\r' becomes "%0D". Every escaped character is below
			// 0x26, so two hex digits are always enough.
			if (c == '%' || c == '#' || (c < ' ' && c != '\n' && c != '\t')) sb.Append('%').Append(((int)c).ToString("X2"));
			else sb.Append(c);
		}
		return sb.ToString();
	}

	private static string Unescape(string s) {
		StringBuilder sb = new StringBuilder(s.Length);
		for (int i = 0; i < s.Length; i++) {
			if (s[i] == '%') {
				// Exactly two hex digits after each '%' are read and then skipped.
				sb.Append((char)Convert.ToInt32(s.Substring(i + 1, 2), 16));
				i += 2;
			}
			else sb.Append(s[i]);
		}
		return sb.ToString();
	}
}
