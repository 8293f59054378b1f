/*
 * Sends URL-encoded form data by HTTP POST and returns the response body as text. The
 * clsWebPostJobs methods either build the body from a Hashtable or take a ready string, then hand
 * it to PostSubmitter.PostData. They catch any exception and return its message instead of a
 * response. The event is raised only when a caller invokes CallWebPostEventEvent itself.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Text;

namespace ZENVONO.WEBLIB
{
    public class WebPostEventEventArgs : System.EventArgs
    {
        /// <summary>
        /// Set once in the constructor and never changed afterwards.
        /// </summary>
        public readonly string SendValues;
        public readonly string ReturnValues;

        public WebPostEventEventArgs(string SendValuesVal, string ReturnValuesVal)
        {
            SendValues = SendValuesVal;
            ReturnValues = ReturnValuesVal;
        }
    }

    public delegate void WebPostEventHandler(object o, WebPostEventEventArgs e);

    public class PostSubmitter
    {
        public enum PostTypeEnum { Post }

        public PostTypeEnum Type = PostTypeEnum.Post;

        public PostSubmitter(string strURL)
        {
        }

        // Sends the values as given, without encoding them again; errors reach the caller.
        public string PostData(string strURL, string strPostValues)
        {
            // WebRequest.Create chooses the request type from the URL's scheme and throws if the
            // URL is invalid.
            WebRequest objRequest = WebRequest.Create(strURL);
            objRequest.Method = "POST";
            objRequest.ContentType = "application/x-www-form-urlencoded";
            byte[] bytData = Encoding.UTF8.GetBytes(strPostValues);
            // The using block closes the request stream before GetResponse runs, so the whole body
            // has been sent when the response is requested.
            using (Stream objStream = objRequest.GetRequestStream())
                objStream.Write(bytData, 0, bytData.Length);
            using (WebResponse objResponse = objRequest.GetResponse())
            using (StreamReader objReader = new StreamReader(objResponse.GetResponseStream()))
                return objReader.ReadToEnd();
        }
    }

    public class clsWebPostJobs
    {
        public event WebPostEventHandler WebPostEventEvent;

        public void CallWebPostEventEvent(string str_SendValuesVal, string str_ReturnValuesVal)
        {
            WebPostEventEventArgs e = new WebPostEventEventArgs(str_SendValuesVal, str_ReturnValuesVal);
            // Copying to a local means a handler removed after the null check cannot cause a null
            // call.
            WebPostEventHandler handler = WebPostEventEvent;
            if (handler != null)
                handler(this,e);			//Raising an event
        }

        public string PostFormDataToWebPage(string strURL, Hashtable hshValues)
        {
            string strRetVal = "";

            try
            {
                PostSubmitter objSubmitter = new PostSubmitter(strURL);
                objSubmitter.Type = PostSubmitter.PostTypeEnum.Post;

                string strPostValues = "";
                // Hashtable order is not defined, so fields may appear in any order. Keys and
                // values are URL-encoded; a null value throws and its message is returned.
                foreach (System.Collections.DictionaryEntry pair in hshValues)
                    strPostValues += WebUtility.UrlEncode(pair.Key.ToString()) + "=" + WebUtility.UrlEncode(pair.Value.ToString()) + "&";
                // For {a:"1", b:"x y"}, the loop builds "a=1&b=x+y&", and this step trims it to
                // "a=1&b=x+y". An empty table leaves "", which is posted as an empty body.
                if (strPostValues.EndsWith("&")) //strip last & if existing
                    strPostValues = strPostValues.Remove(strPostValues.Length - 1, 1);

                strRetVal = objSubmitter.PostData(strURL, strPostValues);
            }
            catch (Exception exc)
            {
                // The caller cannot tell an error message apart from a server reply, because both
                // come back as a plain string.
                strRetVal = exc.Message;
            }

            return strRetVal;
        }

        public string PostFormDataToWebPage(string strURL, string strQueryString)
        {
            string strRetVal = "";

            try
            {
                PostSubmitter objSubmitter = new PostSubmitter(strURL);

                // The string is posted unchanged, so it must already be URL-encoded.
                strRetVal = objSubmitter.PostData(strURL, strQueryString);
                
            }
            catch (Exception exc)
            {
                strRetVal = exc.Message;
            }

            return strRetVal;
        }

    }
}
