/*
 * Sends Error and Exception log messages to the crash server as signed JSON. ExceptionHandler
 * hooks Application.logMessageReceived in Awake and unhooks it in OnDestroy. For each qualifying
 * message it asks CrashReport.Create for the payload, signs the JSON with a fixed package string
 * appended, and posts it from a coroutine. CrashReport gathers user, channel, version, device and
 * time data into public string fields that JsonUtility serializes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class ExceptionHandler : MonoBehaviour
{
    /// <summary>
    /// When false, Awake and RemoveLogHandler both return early, so the listener is never added and
    /// never removed.
    /// </summary>
    public bool IsHandler = true;
    /// <summary>
    /// The crash server's address, from Game Setting.
    /// </summary>
    public static string URL { get { return GameSetting.CrashReportUrl(); } }
    public bool IsQuitWhenException;

    private void Awake()
    {
        if ( !IsHandler ) 
        {
            return;
        }

        // DontDestroyOnLoad keeps the object, and with it the subscription, across scene loads
        // until OnDestroy removes it.
        Application.logMessageReceived += OnConsoleLog;

        DontDestroyOnLoad( gameObject );
    }

    private void RemoveLogHandler()
    {
        if ( !IsHandler ) 
        {
            return;
        }

        Application.logMessageReceived -= OnConsoleLog;
    }

    private void OnDestroy()
    {
        RemoveLogHandler();
    }

    private void OnConsoleLog( string log, string stackTrace, LogType type )
    {
        // While offline, messages are dropped rather than kept for later.
        if ( Application.internetReachability == NetworkReachability.NotReachable ) 
        {
            return;
        }

        if ( type == LogType.Exception || type == LogType.Error ) {

            string json = JsonUtility.ToJson( CrashReport.Create( (int)type, log, stackTrace ) );

            // The sign header is computed over the JSON with a fixed package string appended and
            // then lowercased. The body itself is sent without that suffix.
            string sign = RequestSigner.Sign( json + "com.eldara.girlgenius2.int", System.Text.Encoding.UTF8 ).ToLower();

            byte[] data = System.Text.Encoding.UTF8.GetBytes( json );
            StartCoroutine( UploadLog( data, sign ) );

            if ( IsQuitWhenException ) 
            {
                Application.Quit();
            }
        }

    }

    /// <summary>
    /// A request counts as failed when it has an error text or is not done after the send yields.
    /// OnConsoleLog passes neither callback, and the request is disposed on both paths.
    /// </summary>
    IEnumerator UploadLog( byte[] data, string sign, Action onFailure = null, Action onSuccess = null)
    {
        UnityWebRequest request = new UnityWebRequest( URL, "POST" );

        request.SetRequestHeader( "Content-Type", "application/json" );
        request.SetRequestHeader( "sign", sign );
        request.uploadHandler = new UploadHandlerRaw( data );
        yield return request.SendWebRequest();

        if ( !string.IsNullOrEmpty( request.error ) || !request.isDone ) {
            if ( onFailure != null ) 
            {
                onFailure();
            }
        }
        else if ( onSuccess != null ) 
        {
            onSuccess();
        }

        request.Dispose();
        request = null;
    }

}

/// <summary>
/// JsonUtility.ToJson turns the field names into JSON keys, so renaming a field changes the payload
/// the server receives.
/// </summary>
public class CrashReport
{
	/// <summary>
	/// Left-aligns the offset in a 30-character field, so TimeZoneOffset ends in padding spaces.
	/// </summary>
	private const string OffsetFormat = "{0,-30}";

    private const string GmtPrefix = "GMT";

	public string UserId = "";

	public string PackageName = "";

	public string Platform = "";

	public string Channel = "";

	public string version = "";

	public string VersionCode = "";

	public string EventType = "";

	public string StackTrace = "";

	public string DeviceModel = "";

	public string OperatingSystem = "";

	public string LogTime = "";

	public string TimeZoneOffset = "";

	public string LogType = "";

	public string Condition = "";

	public string Reserved1 = "";

	public string Reserved2 = "";

	public string Reserved3 = "";

	public string Reserved4 = "";

	public string Reserved5 = "";

	public string Reserved6 = "";

	public static CrashReport Create( int logType, string condition, string stackTrace )
	{
		CrashReport report = new CrashReport();
		report.UserId = FileUtils.GetUserId();
		report.PackageName = "com.eldara.girlgenius2.int";
		report.Platform = "Android";
		report.Channel = FileUtils.GetChannel();
		report.version = Application.version;

		if ( AbTestManager.IsTestEnabled ) 
		{
			report.VersionCode = AbTestManager.GroupIndex;
		}
		else 
		{
			string versionDigits = Application.version.Replace( ".", "" );
			for ( int i = 0, length = 4 - versionDigits.Length; i < length; i++ )
			{
				versionDigits += "0";
			}

            report.VersionCode = versionDigits;
		}

        report.EventType = "crash";
		report.StackTrace = stackTrace;
		report.DeviceModel = SystemInfo.deviceModel;
		report.OperatingSystem = SystemInfo.operatingSystem;
		report.LogTime = string.Format( "{0:yyyy-MM-dd HH:mm:ss}", DateTime.Now );

		DateTime nowUTC = DateTime.Now.ToUniversalTime();

		// The offset is padded, ':00:00' is shortened to ':00', and GMT is prefixed, with '+' when
		// there is no minus sign. +8 hours gives 'GMT+08:00' and -5 hours gives 'GMT-05:00', both
		// with trailing spaces; 05:30:00 is not shortened.
		TimeSpan utcOffset = System.TimeZone.CurrentTimeZone.GetUtcOffset( nowUTC );
		var offsetText = string.Format( OffsetFormat, utcOffset );
		offsetText = offsetText.Replace( ":00:00", ":00" );
		if ( !offsetText.Contains( "-" ) )
		{
            offsetText = "GMT+" + offsetText;
		}
		else
		{
            offsetText = GmtPrefix + offsetText;
        }
		
        report.TimeZoneOffset = offsetText;

        report.LogType = logType.ToString();
		report.Condition = condition;

		return report;
	}
}
