/*
 * Tests the form poster against a local listener that echoes each request's method, content type
 * and body. They cover Hashtable encoding, strings posted unchanged, error text returned as the
 * reply, and event raising. One listener, started when the static URL field is set, serves every
 * test.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Xunit;
using ZENVONO.WEBLIB;

public class PostTests
{
    const string strPost = "POST application/x-www-form-urlencoded ";
    static readonly string strURL = Page();
    readonly clsWebPostJobs objJobs = new clsWebPostJobs();

    // A page on 127.0.0.1 that answers each request with its method, content type and body.
    static string Page()
    {
        // Random port from 20000 to 59999, since Next excludes its upper bound.
        string strPage = "http://127.0.0.1:" + new Random().Next(20000, 60000) + "/";
        HttpListener objListener = new HttpListener();
        objListener.Prefixes.Add(strPage);
        objListener.Start();
        Task.Run(() =>
        {
            while (true)
            {
                HttpListenerContext objContext = objListener.GetContext();
                string strBody = new StreamReader(objContext.Request.InputStream).ReadToEnd();
                // Disposing the writer closes the response stream, which ends the response so the
                // client's call returns.
                using (StreamWriter objWriter = new StreamWriter(objContext.Response.OutputStream))
                    objWriter.Write(objContext.Request.HttpMethod + " " + objContext.Request.ContentType + " " + strBody);
            }
        });
        return strPage;
    }

    [Fact]
    public void PostsTable()
    {
        string strReply = objJobs.PostFormDataToWebPage(strURL, new Hashtable { { "a", "1" }, { "b", "2" } });
        // Hashtable order is not fixed, so either pair order passes.
        Assert.Contains(strReply, new[] { strPost + "a=1&b=2", strPost + "b=2&a=1" });
        Assert.Equal(strPost, objJobs.PostFormDataToWebPage(strURL, new Hashtable()));
        // Space becomes '+', '&' and '=' are escaped, and 'ø' is sent as its UTF-8 bytes.
        Assert.Equal(strPost + "a=1+%26+b%3D%C3%B8", objJobs.PostFormDataToWebPage(strURL, new Hashtable { { "a", "1 & b=ø" } }));
    }

    [Fact]
    public void PostsStringAsGiven()
    {
        Assert.Equal(strPost + "a=%20x&b", objJobs.PostFormDataToWebPage(strURL, "a=%20x&b"));
    }

    [Fact]
    public void ReturnsErrorMessages()
    {
        // Port 1 has no listener, so the refused connection comes back as text.
        Assert.Equal(new NullReferenceException().Message, objJobs.PostFormDataToWebPage(strURL, new Hashtable { { "a", null } }));
        Assert.Contains("refused", objJobs.PostFormDataToWebPage("http://127.0.0.1:1/", "a=1"));
    }

    [Fact]
    public void RaisesEvent()
    {
        // Raising with no handler attached must not throw.
        objJobs.CallWebPostEventEvent("a=1", "none");
        WebPostEventEventArgs objArgs = null;
        objJobs.WebPostEventEvent += (o, e) => { Assert.Same(objJobs, o); objArgs = e; };
        objJobs.CallWebPostEventEvent("a=1", "ok");
        Assert.Equal("a=1 ok", objArgs.SendValues + " " + objArgs.ReturnValues);
    }
}
