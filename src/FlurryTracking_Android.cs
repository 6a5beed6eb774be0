using System.Collections.Generic;
using UnityEngine;

public class FlurryTracking_Android
{
	//*************//
	// Variables
	//*************//
	#region Variables
	
	// For Android
	private static string m_FlurryKey;
	private static AndroidJavaClass m_FlurryAndroid = null;
	
	#endregion
	
	
	
	//*************//
	// Methods
	//*************//
	#region Methods
	
	// MANDATORY Called in OnStart()
	// Flurry API key
	public static void Initialize(string flurryKey)
	{
		m_FlurryKey = flurryKey;
		
		// A new Java class handle is created on every call, so calling Initialize twice replaces
		// the handle and starts another session.
		m_FlurryAndroid = new AndroidJavaClass("com.Flurry.FlurryPlugin");
		if (m_FlurryAndroid != null)
		{
			// Until Initialize has run, the handle is null and every other method here does
			// nothing.
			m_FlurryAndroid.CallStatic("flurryOnStartSession", m_FlurryKey);
		}
	}
	
	// LogEvent()
	// Name of event to log
	// Optional parameters dictionary
	public static void LogEvent(string eventName, Dictionary<string, string> parameters)
	{
		string[] paramStringArray = BuildParameterString(parameters);
		
		if (m_FlurryAndroid != null)
		{
			m_FlurryAndroid.CallStatic("flurryLogEvent", eventName, paramStringArray);
		}
	}
	
	// StartTimedEvent()
	// Name of event to log
	// Optional parameters dictionary
	public static void StartTimedEvent(string eventName, Dictionary<string, string> parameters = null)
	{
		string[] paramStringArray = BuildParameterString(parameters);
		
		if (m_FlurryAndroid != null)
		{
			m_FlurryAndroid.CallStatic("flurryStartTimedEvent", eventName, paramStringArray);
		}
	}
	
	// EndTimedEvent()
	// Name of event to log
	// Optional parameters dictionary
	public static void EndTimedEvent(string eventName, Dictionary<string, string> parameters = null)
	{
		string[] paramStringArray = BuildParameterString(parameters);
		
		if (m_FlurryAndroid != null)
		{
			m_FlurryAndroid.CallStatic("flurryEndTimedEvent", eventName, paramStringArray);
		}
	}
	
	// LogError()
	// ID to distinguish this error from other failures
	// Message associated with this error
	public static void LogError(string errorName, string message)
	{
		if (m_FlurryAndroid != null)
		{
			m_FlurryAndroid.CallStatic("flurryLogError", errorName, message);
		}
	}
	
	// LogPageView()
	public static void LogPageView()
	{
		if (m_FlurryAndroid != null)
		{
			m_FlurryAndroid.CallStatic("OnPageView");
		}
	}
	
	// MANDATORY Must be called in OnDestroy();
	public static void Cleanup()
	{
		if (m_FlurryAndroid != null)
		{
			m_FlurryAndroid.CallStatic("flurryOnEndSession");
			// Clearing the handle makes later calls, including pause and resume, do nothing until
			// Initialize runs again.
			m_FlurryAndroid = null;
		}
	}
	
	// Must be called in the OnApplicationPause() method of your app
	public static void OnApplicationPause(bool pause)
	{
		if (m_FlurryAndroid != null)
		{
			if (pause)
			{
				m_FlurryAndroid.CallStatic("flurryOnEndSession");
			}
			else
			{
				// Resuming restarts the session with the key stored by Initialize.
				m_FlurryAndroid.CallStatic("flurryOnStartSession", m_FlurryKey);
			}
		}
	}
	
	// Must be called in the OnApplicationQuit() method of your app
	public static void OnApplicationQuit()
	{
		if (m_FlurryAndroid != null)
		{
			// The handle is kept here, unlike in Cleanup, so calls made after quit still reach the
			// Java side.
			m_FlurryAndroid.CallStatic("flurryOnEndSession");
		}
	}

	
	// Helper method to convert dictionary to string array
	// Input:  Key/value pair dictionary
	// Output: string[] of alternating keys and values
	private static string[] BuildParameterString(Dictionary<string, string> parameters)
	{
		// A null or empty dictionary yields null, not an empty array, and that null is passed to
		// the Java side.
		string[] paramStringArray = null;
			
		if (parameters != null && parameters.Count > 0) 
		{
			// Two slots per pair: three entries give an array of six, with keys at even indices
			// and values at odd ones.
			paramStringArray = new string[parameters.Count*2];
			int paramIndex = 0;
			
			foreach (KeyValuePair<string, string> infoPair in parameters) 
			{
				paramStringArray[paramIndex++] = infoPair.Key;  // eg: userType
				paramStringArray[paramIndex++] = infoPair.Value;// eg: newUser
			}
		}	
		return paramStringArray;
	}
	
	#endregion
}
