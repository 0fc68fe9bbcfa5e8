/*
 * Keeps a process-wide in-memory key/value store in a static Hashtable. A missing key reads as
 * null, removing an absent key does nothing, and a null key throws.
 */
using System;
using UnityEngine;
using System.Collections;
using Boo.Lang;

public static class SharedPreferences
{
	[NonSerialized]
	public static Hashtable mPreference = new Hashtable();
	
	public static void setProperty(object name, object value)
	{
		mPreference[name] = value;
	}
	
	[DuckTyped()]
	public static object getProperty(object name)
	{
		return mPreference[name];
	}
	
	public static void removeProperty(object name)
	{
		mPreference.Remove(name);
	}
}
