/*
 * Starts the web project's serve script under bash on a free port, waits until the service
 * description answers, then posts one SOAP request and checks the fault it returns. The host
 * process is stopped in a finally block whether the asserts pass or fail.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Xunit;

namespace Tests
{
    public class WebServiceTests
    {
        [Fact]
        public void Webform_HostedByAspNet_AnswersSoapCalls()
        {
            int port = SqlServerFixture.FreePort();
            string serve = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory + "../../../../001_Dorrarexjalvotra/web/serve");
            Process host = Process.Start(new ProcessStartInfo("bash", serve + " " + port) { UseShellExecute = false });
            try
            {
                string url = "http://127.0.0.1:" + port + "/webform.asmx";
                string wsdl = null;
                // Polls every 500 ms; once i reaches 120, about a minute, the filter lets the
                // WebException escape instead of waiting forever.
                for (int i = 0; wsdl == null; i++)
                {
                    try { wsdl = new WebClient().DownloadString(url + "?wsdl"); }
                    catch (WebException) when (i < 120) { Thread.Sleep(500); }
                }
                // Each of the four operations and its _2 variant must be listed with a tempuri.org
                // soapAction.
                foreach (string name in new[] { "webform1", "webform1_2", "webform2", "webform2_2", "webform3", "webform3_2", "webform4", "webform4_2" })
                    Assert.Contains("soapAction=\"http://tempuri.org/" + name + "\"", wsdl);

                WebClient soap = new WebClient { Encoding = Encoding.UTF8 };
                soap.Headers["Content-Type"] = "text/xml; charset=utf-8";
                soap.Headers["SOAPAction"] = "\"http://tempuri.org/webform4_2\"";
                string answer;
                try
                {
                    // Calls webform4_2 with the same query, start index and connection type used
                    // by the registration tests.
                    answer = soap.UploadString(url, "<?xml version=\"1.0\" encoding=\"utf-8\"?>"
                        + "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                        + "<webform4_2 xmlns=\"http://tempuri.org/\"><value>select * from tb_Test;</value><starindex>0</starindex><conntype>sql</conntype></webform4_2>"
                        + "</soap:Body></soap:Envelope>");
                }
                catch (WebException ex)
                {
                    // A SOAP fault comes back with an error status, which makes WebClient throw,
                    // so the body is read from the exception's response.
                    answer = new StreamReader(ex.Response.GetResponseStream()).ReadToEnd();
                }
                // Unregistered and past the trial: the check leaves the engine unset.
                Assert.Contains("<soap:Fault><faultcode>soap:Server</faultcode>", answer);
                Assert.Contains("System.NullReferenceException", answer);
            }
            finally
            {
                // SIGTERM is sent to the bash process, then the test waits for the host itself to
                // exit.
                Process.Start("kill", "-TERM " + host.Id).WaitForExit();
                host.WaitForExit();
            }
        }
    }
}
