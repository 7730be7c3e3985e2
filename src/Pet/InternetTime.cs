/*
 * Reads the current date from the Date header of an HTTP response. GetInternetTimeSafe runs the
 * request as a coroutine on a caller-supplied MonoBehaviour and reports DateTime.MinValue on a
 * request error, the marker DailyRewardsController checks for offline. The two GetInternetTimeFast
 * forms wait in a loop and fall back to local time, and the connection checks block on a
 * synchronous request.
 */
using UnityEngine;
using UnityEngine.Networking;
using System;
using System.Globalization;
using System.Net;
using System.Collections;
using System.Collections.Generic;

namespace Pet
{
    public class InternetTime : MonoBehaviour
    {
        /// <summary>
        /// The coroutine runs on the given instance, so deactivating or destroying that object
        /// stops it and the callback then never runs.
        /// </summary>
        public static void GetInternetTimeSafe(MonoBehaviour instance, Action<DateTime> callback)
        {
            instance.StartCoroutine(RequestInternetTime(callback));
        }

        static IEnumerator RequestInternetTime(Action<DateTime> callback)
        {
            //Http Web Request
            var www = new UnityWebRequest("http://www.google.com");
            www.downloadHandler = new DownloadHandlerBuffer();
            // Yielding the send operation resumes the coroutine once a response or error arrives.
            yield return www.Send();

            DateTime internetTime;

            if (www.isError)
            {
                // DateTime.MinValue on failure is the offline marker checked by callers.
                internetTime = DateTime.MinValue;
                Debug.Log(www.error);
            }
            else
            {
                // AssumeUniversal without AdjustToUniversal returns the GMT header time converted
                // to local time; a missing or malformed header makes ParseExact throw, ending the
                // coroutine before the callback.
                internetTime = DateTime.ParseExact(
                www.GetResponseHeader("date"),
                "ddd, dd MMM yyyy HH:mm:ss 'GMT'",
            CultureInfo.InvariantCulture.DateTimeFormat,
                            DateTimeStyles.AssumeUniversal);
            }

            if (callback != null)
            {
                callback(internetTime);
            }
        }

        /// <summary>
        /// Waits in a loop until the request is done and returns the header time, falling back to
        /// DateTime.Now on a request error or any exception.
        /// </summary>
        public static DateTime GetInternetTimeFast()
        {
            try
            {
                //Http Web Request
                var www = new UnityWebRequest("http://www.google.com");
                www.downloadHandler = new DownloadHandlerBuffer();
                var op = www.Send();
                while (!op.isDone) { }

                if (www.isError)
                {
                    Debug.Log(www.error);
                }
                else
                {
                    Debug.Log(1);
                    return DateTime.ParseExact(
                    www.GetResponseHeader("date"),
                    "ddd, dd MMM yyyy HH:mm:ss 'GMT'",
                CultureInfo.InvariantCulture.DateTimeFormat,
                                DateTimeStyles.AssumeUniversal);
                }
            }
            catch (Exception ex)
            {
                Debug.Log("Message: " + ex.Message);
            }
            
            return DateTime.Now;
        }

        /// <summary>
        /// Same idea using the legacy WWW class with an empty form, passing the result to a
        /// callback instead of returning it.
        /// </summary>
        public static void GetInternetTimeFast(Action<DateTime> callback)
        {
            DateTime dateTimeCurrent = DateTime.Now;

            try
            {
                string url = "http://www.google.com";
                WWWForm form = new WWWForm();

                WWW w = new WWW(url, form);
                while (!w.isDone) { }
                if (w.error != null)
                {
                    print(w.error);
                }
                else
                {
                    print(w.text);
                    // Any exception from the header lookup or parse is caught below and leaves the
                    // local time in place.
                    dateTimeCurrent = DateTime.ParseExact(
                       w.responseHeaders["date"],
                       "ddd, dd MMM yyyy HH:mm:ss 'GMT'",
                       CultureInfo.InvariantCulture.DateTimeFormat,
                       DateTimeStyles.AssumeUniversal);
                }
            }
            catch (Exception ex)
            {
                Debug.Log("Message: " + ex.Message);
            }

            // Also after a failed lookup, with the local time, so the caller always hears back.
            if (callback != null)
            {
                callback(dateTimeCurrent);
            }
        }

        /// <summary>
        /// Whole seconds since DateTime.MinValue; the cast drops any fraction, so a time 1.5 s past
        /// MinValue gives 1.
        /// </summary>
        public static long DateTimeToSeconds(DateTime dateTime)
        {
            return (long)dateTime.Subtract(DateTime.MinValue).TotalSeconds;
        }

        /// <summary>
        /// Blocks on a synchronous request; a status from 200 to 298 returns true, and other
        /// statuses or any exception return false.
        /// </summary>
        public static bool CheckInternetConnection()
        {
            string url = "http://www.google.com";
            HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;

            try
            {
                using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
                {
                    bool httpResult = (int)response.StatusCode < 299 && (int)response.StatusCode >= 200;
                    if (httpResult)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.Log(ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Same check, calling the callback only on success, before returning true.
        /// </summary>
        public static bool CheckInternetConnectionCallback(Action callback)
        {
            string url = "http://www.google.com";
            HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;

            try
            {
                using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
                {
                    bool httpResult = (int)response.StatusCode < 299 && (int)response.StatusCode >= 200;
                    if (httpResult)
                    {
                        if (callback != null)
                        {
                            callback();
                        }

                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.Log(ex.Message);
            }

            return false;
        }
    }
}
