using System;
using System.Collections;

namespace ZENVONO.WEBLIB
{
    public class WebPostEventEventArgs : System.EventArgs
    {
        public readonly string SendValues;
        public readonly string ReturnValues;

        public WebPostEventEventArgs(string SendValuesVal, string ReturnValuesVal)
        {
            SendValues = SendValuesVal;
            ReturnValues = ReturnValuesVal;
        }
    }

    public delegate void WebPostEventHandler(object o, WebPostEventEventArgs e);

    public class clsWebPostJobs
    {
        public event WebPostEventHandler WebPostEventEvent;

        public void CallWebPostEventEvent(string str_SendValuesVal, string str_ReturnValuesVal)
        {
            WebPostEventEventArgs e = new WebPostEventEventArgs(str_SendValuesVal, str_ReturnValuesVal);
            // Copying the event to a local first means a handler removed after the null check
            // cannot make the call hit null.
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
                // values are joined as given; a null value throws and its message is returned.
                foreach (System.Collections.DictionaryEntry pair in hshValues)
                    strPostValues += pair.Key.ToString() + "=" + pair.Value.ToString() + "&";
                // Only the trailing separator is removed; an empty table posts an empty string.
                if (strPostValues.EndsWith("&")) //strip last & if existing
                    strPostValues = strPostValues.Remove(strPostValues.Length - 1, 1);

                strRetVal = objSubmitter.PostData(strURL, strPostValues);
            }
            catch (Exception exc)
            {
                // The error message is returned in place of a reply, so callers cannot tell the
                // two apart by type.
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
