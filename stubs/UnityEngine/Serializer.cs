// Part of the stand-in for the Unity engine: the serialized-field rules (JSON field reader, Instantiate copy, defaults).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Unity's serialized fields: public and [SerializeField] instance fields that are not [NonSerialized] or readonly,
	/// of a type the serializer handles (primitives, strings, enums, engine objects, structs, arrays, List&lt;T&gt;,
	/// [Serializable] classes, the GUI style classes).
	/// </summary>
	static class Serializer
	{
		const int MaxDepth = 7;
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		static readonly JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
		static readonly string[] styleClasses = { "GUIStyle", "GUIStyleState", "RectOffset", "GUIContent" };

		static readonly Type[] coreTypes = { typeof(Object), typeof(GameObject), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject), typeof(Transform) };

		static bool IsStub(Type t) { return t.Assembly == typeof(Object).Assembly; }
		/// <summary>The engine's own value classes (GUIStyle...) are copied whole.</summary>
		static bool AllFields(Type t) { return IsStub(t) && !typeof(Object).IsAssignableFrom(t); }
		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		/// <summary>A class the serializer stores by value: [Serializable] project classes and the GUI style classes.</summary>
		static bool IsValueClass(Type t)
		{
			if (!t.IsClass || t.IsAbstract || typeof(Object).IsAssignableFrom(t) || t == typeof(string) || t.IsArray || t.IsGenericType) return false;
			if (IsStub(t)) return Array.IndexOf(styleClasses, t.Name) >= 0;
			return t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false);
		}

		static bool IsSerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
			if (IsList(t)) return IsSerializable(t.GetGenericArguments()[0]);
			if (t.IsValueType) return !t.IsGenericType && t.Assembly != typeof(object).Assembly || t == typeof(decimal);
			return IsValueClass(t);
		}

		/// <summary>The serialized fields of a type (for a GUI style class: all its fields).</summary>
		internal static FieldInfo[] Fields(Type type)
		{
			if (fieldCache.TryGetValue(type, out FieldInfo[] cached)) return cached;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object) && Array.IndexOf(coreTypes, t) < 0; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly && !AllFields(t)) continue;
					if (AllFields(t) || (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType)) list.Add(f);
				}
			return fieldCache[type] = list.ToArray();
		}

		/// <summary>Null strings become "", arrays and lists empty, value classes new instances (as Unity's serializer does).</summary>
		internal static void ApplyDefaults(object target, int depth)
		{
			if (depth > MaxDepth || AllFields(target.GetType())) return;
			foreach (FieldInfo f in Fields(target.GetType()))
			{
				object v = f.GetValue(target);
				Type t = f.FieldType;
				if (v == null)
				{
					if (t == typeof(string)) v = "";
					else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
					else if (IsList(t) || IsValueClass(t) && t.GetConstructor(Type.EmptyTypes) != null) v = Activator.CreateInstance(t);
					else continue;
					f.SetValue(target, v);
				}
				if (IsValueClass(t)) ApplyDefaults(v, depth + 1);
			}
		}

		/// <summary>Copies the serialized fields: arrays, lists and value classes deeply; engine objects shared, or
		/// pointed at their clone when map has one.</summary>
		internal static void CopyFields(object source, object target, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Fields(source.GetType())) f.SetValue(target, CopyValue(f.GetValue(source), map, 0));
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			Type t = v.GetType();
			if (t.IsValueType || t == typeof(string) || depth > MaxDepth) return v;
			if (v is Array a)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (IsList(t))
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)v) copy.Add(CopyValue(item, map, depth + 1));
				return copy;
			}
			if (!IsValueClass(t)) return v;
			// a project class starts from its constructor, so the fields the serializer skips keep their initial values
			bool construct = !AllFields(t) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
			object result = construct ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			foreach (FieldInfo f in Fields(t)) f.SetValue(result, CopyValue(f.GetValue(v), map, depth + 1));
			return result;
		}

		/// <summary>Fills target from JSON text (a GameObject takes component type names as keys).</summary>
		internal static void Fill(object target, string json, string context)
		{
			using (JsonDocument doc = JsonDocument.Parse(json, options))
			{
				if (target is GameObject go) FillGameObject(go, doc.RootElement, context);
				else FillObject(target, doc.RootElement, context);
			}
		}

		internal static void FillGameObject(GameObject go, JsonElement json, string context)
		{
			foreach (JsonProperty p in json.EnumerateObject())
			{
				Type t = ComponentType(p.Name);
				if (t == null) { Debug.LogWarning(context + ": no component type " + p.Name); continue; }
				Component c = go.GetComponent(t) ?? go.AddComponent(t);
				if (c != null) FillObject(c, p.Value, context);
			}
		}

		static readonly Dictionary<string, Type> componentTypes = new Dictionary<string, Type>();
		static Type ComponentType(string name)
		{
			if (componentTypes.TryGetValue(name, out Type found)) return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = Array.FindAll(e.Types, x => x != null); }
				foreach (Type t in types)
					if ((t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t)) found = t;
			}
			return componentTypes[name] = found;
		}

		/// <summary>Sets fields (serialized ones; public ones of engine structs) or settable public properties by name.</summary>
		static void FillObject(object target, JsonElement json, string context)
		{
			if (json.ValueKind != JsonValueKind.Object) { Debug.LogWarning(context + ": expected a JSON object for " + target.GetType().Name); return; }
			Type type = target.GetType();
			foreach (JsonProperty p in json.EnumerateObject())
			{
				FieldInfo f = FindField(type, p.Name);
				if (f != null)
				{
					object v = Convert(p.Value, f.FieldType, f.GetValue(target), x => f.SetValue(target, x), context + "." + p.Name);
					f.SetValue(target, v);
					continue;
				}
				PropertyInfo prop = type.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
				if (prop != null && prop.CanWrite && prop.GetIndexParameters().Length == 0)
				{
					object old = prop.CanRead ? prop.GetValue(target) : null;
					prop.SetValue(target, Convert(p.Value, prop.PropertyType, old, x => prop.SetValue(target, x), context + "." + p.Name));
					continue;
				}
				Debug.LogWarning(context + ": " + type.Name + " has no field " + p.Name);
			}
		}

		static FieldInfo FindField(Type type, string name)
		{
			FieldInfo[] fields = Fields(type);
			bool all = AllFields(type);
			foreach (FieldInfo f in fields) if (f.Name == name && (!all || f.IsPublic)) return f;
			foreach (FieldInfo f in fields) if (string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase) && (!all || f.IsPublic)) return f;
			return IsStub(type) ? type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase) : null;
		}

		/// <summary>A JSON value as the wanted type. A scene reference by name is set later through late while a scene
		/// is being built.</summary>
		static object Convert(JsonElement v, Type t, object existing, Action<object> late, string context)
		{
			if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
			if (t == typeof(bool)) return v.ValueKind == JsonValueKind.String ? bool.Parse(v.GetString()) : v.GetBoolean();
			if (t.IsEnum)
				return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
			if (t.IsPrimitive || t == typeof(decimal))
			{
				string s = v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
				return System.Convert.ChangeType(double.Parse(s, CultureInfo.InvariantCulture), t, CultureInfo.InvariantCulture);
			}
			if (t.IsArray || IsList(t))
			{
				Type element = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				int n = v.GetArrayLength(), i = 0;
				IList list = t.IsArray ? (IList)Array.CreateInstance(element, n) : (IList)Activator.CreateInstance(t);
				foreach (JsonElement e in v.EnumerateArray())
				{
					int index = i++;
					if (!t.IsArray) list.Add(null);
					list[index] = Convert(e, element, null, x => list[index] = x, context + "[" + index + "]");
				}
				return list;
			}
			if (typeof(Object).IsAssignableFrom(t))
			{
				if (v.ValueKind != JsonValueKind.String) { Debug.LogWarning(context + ": an engine object is named by a string"); return existing; }
				string name = v.GetString();
				if (typeof(GameObject).IsAssignableFrom(t) || typeof(Component).IsAssignableFrom(t))
				{
					if (!Engine.building) return Engine.FindByName(name, t);
					Engine.pendingRefs.Add(() => late(Engine.FindByName(name, t)));
					return existing;
				}
				return Resources.Load(name, t);
			}
			object target = existing;
			if (target == null)
			{
				// a class without a parameterless constructor is made as Unity's serializer makes it, without one
				target = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
				if (IsValueClass(t)) ApplyDefaults(target, 1);
			}
			FillObject(target, v, context);
			return target;
		}
	}
}
