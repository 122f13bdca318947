/*
 * Routes Flurry analytics calls through one static gate. Each public method returns at once unless
 * one of three ComponentSwitch flags is set, and only on Android does it forward the call to
 * FlurryAndroid. StartSession is the one method that picks an API key, turns on logging and sets
 * the session window before opening the session that EndSession closes. The LogEvent overloads
 * forward an event name, with optional string parameters and a timed flag.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public static class JalsavelFlurryHelper
{
		/// <summary>
		/// フラリー計測初期化
		/// </summary>
		public static void StartSession ()
		{
				// The first switch that is set, in this order, decides the key; with no switch
				// set, an iPhone build gets the iOS key and any other platform keeps the empty
				// string.
				String flurryKey = String.Empty;
				if (ComponentSwitch.flurryForOptimusG) {
						flurryKey = "FLURRY_API_KEY_OPTIMUS_G";
				} else if (ComponentSwitch.flurryForOptimusGK) {
						flurryKey = "FLURRY_API_KEY_OPTIMUS_GK";
				} else if (ComponentSwitch.flurryForSandBox) {
						flurryKey = "FLURRY_API_KEY_SANDBOX";
				} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
						flurryKey = "FLURRY_API_KEY_IOS";
				}

				// With none of the three switches set, nothing below runs, whichever key was
				// picked above.
				if (!CheckActivated ()) {
						return;
				}

				if (Application.platform == RuntimePlatform.Android) {

						FlurryAndroid.setLogEnabled (true);
						// 60000 ms: a return to the app within 60 seconds continues the current
						// session instead of starting a new one.
						FlurryAndroid.setContinueSessionMillis (60000L);
						FlurryAndroid.onStartSession (flurryKey, false, false);

				}
		}

		/// <summary>
		/// フラリー計測終了
		/// </summary>
		public static void EndSession ()
		{
				if (!CheckActivated ()) {
						return;
				}

				if (Application.platform == RuntimePlatform.Android) {

						FlurryAndroid.onEndSession ();
				}
		}

		/// <summary>
		/// フラリーイベント送信（パラメータ有）
		/// </summary>
		/// <param name="eventId">Event identifier.</param>
		/// <param name="parameters">Parameters.</param>
		public static void LogEvent (String eventId, Dictionary<string,string> parameters)
		{

				if (!CheckActivated ()) {
						return;
				}

				if (Application.platform == RuntimePlatform.Android) {
						FlurryAndroid.logEvent (eventId, parameters);
				}
		}

		/// <summary>
		/// フラリーイベント送信
		/// </summary>
		/// <param name="eventId">Event identifier.</param>
		public static void LogEvent (String eventId)
		{
				if (!CheckActivated ()) {
						return;
				}

				if (Application.platform == RuntimePlatform.Android) {
						FlurryAndroid.logEvent (eventId);
				}
		}

		/// <summary>
		/// フラリーイベント送信（開始・終了）
		/// </summary>
		/// <param name="eventId">Event identifier.</param>
		/// <param name="parameters">Parameters.</param>
		/// <param name="timeEvent">If set to <c>true</c> time event.</param>
		public static void LogEvent (String eventId, Dictionary<string,string> parameters, bool timeEvent)
		{
				if (!CheckActivated ()) {
						return;
				}

				if (Application.platform == RuntimePlatform.Android) {
						FlurryAndroid.logEvent (eventId, parameters, timeEvent);
				}
		}

		/// <summary>
		/// Checks its status.
		/// </summary>
		/// <returns><c>true</c>, if activated was checked, <c>false</c> otherwise.</returns>
		private static bool CheckActivated ()
		{
				// Only these three flags turn tracking on; the platform alone never does.
				if (ComponentSwitch.flurryForOptimusG || ComponentSwitch.flurryForOptimusGK || ComponentSwitch.flurryForSandBox) {
						return true;
				}

				return false;
		}
}
