/*
 * Posts the key=value arguments as form data to the URL in args[0], then prints the sent values
 * and the reply through the event.
 */
#:project ../src/ZENVONO.WEBLIB.csproj
using System.Collections;
using ZENVONO.WEBLIB;

Hashtable hshValues = new Hashtable();
// Splitting at the first '=' only lets values contain '='; a repeated key keeps its last value.
foreach (string[] arrPair in args[1..].Select(s => s.Split('=', 2)))
    hshValues[arrPair[0]] = arrPair[1];

clsWebPostJobs objJobs = new clsWebPostJobs();
objJobs.WebPostEventEvent += (o, e) => Console.WriteLine("Sent: " + e.SendValues + "\nReply: " + e.ReturnValues);
string strSent = string.Join("&", hshValues.Keys.Cast<string>().Select(k => k + "=" + hshValues[k]));
objJobs.CallWebPostEventEvent(strSent, objJobs.PostFormDataToWebPage(args[0], hshValues));
