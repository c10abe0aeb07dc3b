/*
 * Reads and writes the clipboard through GUIUtility's non-public static systemCopyBuffer property
 * using reflection. The PropertyInfo is looked up once, cached in a static field, and reused by
 * both the getter and the setter.
 */
using System;
using System.Reflection;
using UnityEngine;

public static class ClipboardHelper
{
	private static PropertyInfo m_systemCopyBufferProperty = null;
    private static PropertyInfo GetSystemCopyBufferProperty()
    {
		if (m_systemCopyBufferProperty == null)
		{
			Type T = typeof(GUIUtility);
			m_systemCopyBufferProperty = T.GetProperty("systemCopyBuffer", BindingFlags.Static | BindingFlags.NonPublic);
			// The cache stays null after a failed lookup, so every access retries the lookup and
			// throws again.
			if (m_systemCopyBufferProperty == null)
				throw new Exception("Can't access internal member 'GUIUtility.systemCopyBuffer' it may have been removed / renamed");
		}
		return m_systemCopyBufferProperty;
    }
	
	public static string clipBoard
	{
		get {
		    PropertyInfo propertyInfo = GetSystemCopyBufferProperty();
			return (string)propertyInfo.GetValue(null, null);
		}
		set {
		    PropertyInfo propertyInfo = GetSystemCopyBufferProperty();
			propertyInfo.SetValue(null, value, null);
		}
	}
}
