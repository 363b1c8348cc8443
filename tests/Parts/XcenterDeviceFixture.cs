/*
 * Starts the controller as a dotnet child process for the tests that use this fixture, waits until
 * its HTTP API answers, and kills it on Dispose. The constructor walks up from the test output
 * folder to the one holding Embedded.sln and picks the controller build of the same configuration.
 * Post sends JSON to the API and repeats until the answer reports a nonzero count.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;

namespace Embedded.Tests.Parts
{
    /// <summary>
    /// Runs the controller stand-in (stubs/XcenterDevice, built by Embedded.sln) on 127.0.0.1:19000
    /// while the tests that use it run.
    /// </summary>
    public sealed class XcenterDeviceFixture : IDisposable
    {
        public const string Url = "http://127.0.0.1:19000/api/v1/xcenter/";

        private readonly Process _process;

        public XcenterDeviceFixture()
        {
            // With the trailing separator trimmed, DirectoryInfo names the last folder. For an
            // output folder bin/Debug/X, output.Parent.Name is Debug, and that name selects the
            // child's build folder.
            var output = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'));
            DirectoryInfo root = output;
            // If no ancestor holds Embedded.sln, Parent becomes null past the root and the loop
            // throws.
            while (!File.Exists(Path.Combine(root.FullName, "Embedded.sln")))
            {
                root = root.Parent;
            }

            string dll = Path.Combine(root.FullName, "stubs", "XcenterDevice", "bin", output.Parent.Name, "net10.0", "XcenterDevice.dll");
            _process = Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\" --Logging:LogLevel:Default=Warning") { UseShellExecute = false });
            // Up to 300 tries, 100 ms apart, about 30 s in all. A WebException means the service
            // is not listening yet.
            for (int i = 0; i < 300; i++)
            {
                try
                {
                    using (var client = new WebClient { Proxy = null })
                    {
                        client.DownloadString(Url + "device");
                        return;
                    }
                }
                catch (WebException)
                {
                    Thread.Sleep(100);
                }
            }

            throw new TimeoutException("the stand-in did not start: " + dll);
        }

        /// <summary>
        /// Posts to the stand-in, again until it reached a WebSocket client; the answer's count.
        /// </summary>
        public int Post(string path, string body)
        {
            for (int i = 0; ; i++)
            {
                using (var client = new WebClient { Proxy = null })
                {
                    client.Headers[HttpRequestHeader.ContentType] = "application/json";
                    string answer = client.UploadString(Url + path, body);
                    // Takes the number after the first colon, so an answer like {"n":2} yields 2.
                    int count = int.Parse(answer.Split(':')[1].TrimEnd('}'));
                    // Returns the first nonzero count, or the zero from the 51st try when i
                    // reaches 50.
                    if (count > 0 || i == 50)
                    {
                        return count;
                    }
                }

                Thread.Sleep(100);
            }
        }

        public void Dispose()
        {
            _process.Kill();
            // WaitForExit makes Dispose return only after the process has ended.
            _process.WaitForExit();
        }
    }
}
