/*
 * Sends requests to the server's handler pages with WWW and waits for each reply inside the
 * calling method, giving up once more than 13 whole seconds have passed. Write reports success
 * only for an exact "OK" reply, and GetLocalIPAddress hands back the reply body. Both turn a
 * timeout or any exception into a plain failure value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.InsectsWarGame.Alt
{
    public class LogWriter
    {
        /// <summary>
        /// 向服务端写入日志
        /// </summary>
        public static bool Write(string logContent)
        {
            try
            {
                // The log text is percent-escaped by JEncoding.Encode so characters such as '&' or
                // spaces stay inside the logContent query value.
                WWW SHOW_LOG_WWW = new WWW(GameInfo.serverUrl + "LogWriterHandler.ashx?logContent=" + JEncoding.Encode(logContent));

                DateTime currentDate = DateTime.Now;

                bool isTimeOut = false;

                while (!SHOW_LOG_WWW.isDone && !isTimeOut)
                {
                    var timeSpan = DateTime.Now - currentDate;

                    // Elapsed time counts whole minutes and seconds: at 14 s the sum is 14 and the
                    // wait ends, while at 13.9 s it is 13 and polling continues.
                    if ((timeSpan.Minutes * 60 + timeSpan.Seconds) > 13)
                    {
                        isTimeOut = true;
                    }

                    new WaitForSeconds(1.0f);
                }

                if (isTimeOut)
                {
                    return false;
                }

                // Any other reply, including an empty body or an error page, yields false.
                if (SHOW_LOG_WWW.text == "OK")
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }
            catch
            {
                return false;
            }
        }

        public static string GetLocalIPAddress()
        {
            try
            {
                WWW GET_IP_WWW = new WWW(GameInfo.serverUrl + "GetClientIPAddressHandler.ashx");

                DateTime currentDate = DateTime.Now;

                bool isTimeOut = false;

                while (!GET_IP_WWW.isDone && !isTimeOut)
                {
                    var timeSpan = DateTime.Now - currentDate;

                    if ((timeSpan.Minutes * 60 + timeSpan.Seconds) > 13)
                    {
                        isTimeOut = true;
                    }

                    new WaitForSeconds(1.0f);
                }

                if (isTimeOut)
                {
                    return string.Empty;
                }

                // The body is returned exactly as received, with no trimming or checking.
                return GET_IP_WWW.text;

            }
            catch
            {
                return string.Empty;
            }
        }

        public static System.Collections.IEnumerator YieldTest()
        {
            WWW wwwt = new WWW(GameInfo.serverUrl + "GetClientIPAddressHandler.ashx");

            // When run through StartCoroutine, yielding the WWW suspends the coroutine until the
            // download finishes.
            yield return wwwt;
        }
    }
}
