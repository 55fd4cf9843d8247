/*
 * Runs BBStaticData's network coroutines, the IP country lookup and manual mail, against the
 * webstub process. WithStub writes a countries file, picks a free loopback port, starts
 * webstub.dll with dotnet and waits for its "webstub listening" line. It then points
 * StandIn.UrlMap and the default web proxy at that port; its finally block stops the process and
 * restores both settings. The tests check PlayerPrefs, the log and the mailbox file that the
 * process writes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using SelmeBex.LoginController;
using UnityEngine;
using Xunit;

public class WebStandInTests : GameTest
{
    // Starts the built webstub on a free port, runs the body, stops it and restores the settings.
    static void WithStub(Action<Process, string> body)
    {
        string dir = StandIn.DataPath;
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "countries.txt"), "127.0.0.0/8 IT\ndefault ZZ\n");
        // Binding to port 0 lets the OS choose a free port, which is read and then released for
        // the process to use.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        // The dll is found by swapping tests/ZallaNor.Tests for stubs/webstub in the test output
        // path, so both builds must share the same output layout.
        string dll = Path.Combine(AppContext.BaseDirectory.Replace(Path.Combine("tests", "ZallaNor.Tests"), Path.Combine("stubs", "webstub")), "webstub.dll");
        Assert.True(File.Exists(dll), dll);
        var info = new ProcessStartInfo("dotnet", "\"" + dll + "\" " + port) { RedirectStandardOutput = true, UseShellExecute = false };
        info.Environment["WEBSTUB_MAILBOX"] = Path.Combine(dir, "mailbox.txt");
        info.Environment["WEBSTUB_COUNTRIES"] = Path.Combine(dir, "countries.txt");
        // Both the URL map and the proxy are saved here so the finally block can restore them for
        // later tests.
        string map = StandIn.UrlMap;
        IWebProxy proxy = WebRequest.DefaultWebProxy;
        using var ready = new ManualResetEventSlim();
        using Process stub = Process.Start(info);
        try
        {
            // The handler is attached before output reading starts, and the wait gives up after 30
            // s.
            stub.OutputDataReceived += (s, e) => { if (e.Data != null && e.Data.Contains("webstub listening")) ready.Set(); };
            stub.BeginOutputReadLine();
            Assert.True(ready.Wait(TimeSpan.FromSeconds(30)), "webstub did not start");
            // Requests to the ipinfo.io prefix are redirected to the local port.
            StandIn.UrlMap = "https://ipinfo.io/=http://127.0.0.1:" + port + "/";
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
            body(stub, dir);
        }
        finally
        {
            // The process may already have been killed by the test body, hence the HasExited
            // check.
            if (!stub.HasExited) stub.Kill(true);
            stub.WaitForExit(10000);
            StandIn.UrlMap = map;
            WebRequest.DefaultWebProxy = proxy;
        }
    }

    /// <summary>
    /// Creates a fresh BBStaticData object on which to run the coroutines.
    /// </summary>
    static MonoBehaviour Host() { return new GameObject("Login").AddComponent<BBStaticData>(); }

    [Fact]
    public void J40_LookupStoresTheCodeTheStandInAssignsAndXXOnceItIsStopped()
    {
        WithStub((stub, dir) =>
        {
            Host().StartCoroutine(BBStaticData.GetCountryCodeViaIP());
            Run(0.5f);
            Assert.Equal("IT", PlayerPrefs.GetString("countryCode"));
            Assert.True(Logged("CountryCode from IP: IT"));

            // Once the process is stopped, the lookup stores and logs XX instead.
            stub.Kill(true);
            Assert.True(stub.WaitForExit(10000));
            Host().StartCoroutine(BBStaticData.GetCountryCodeViaIP());
            Run(0.5f);
            Assert.Equal("XX", PlayerPrefs.GetString("countryCode"));
            Assert.True(Logged("CountryCode from IP: XX"));
            NoErrors();
        });
    }

    [Fact]
    public void J41_ManualMailLandsInTheMailboxAndTheAnswerIsLogged()
    {
        WithStub((stub, dir) =>
        {
            Host().StartCoroutine(BBStaticData.sendEMailManually("pilot@example.org", "Mission report", "Tank destroyed"));
            Run(0.1f);
            string mail = File.ReadAllText(Path.Combine(dir, "mailbox.txt"));
            Assert.Contains("To: pilot@example.org\nFrom: game-maker@mailer.example\nReply-To: game-maker@mailer.example\nSubject: Mission report\n\nTank destroyed\n", mail);
            Assert.True(Logged("sendEMailManually: OK: mail to pilot@example.org queued"));
            NoErrors();
        });
    }

    [Fact]
    public void J41_ManualMailKeepsAmpersandPlusAndAccentsInSubjectAndBody()
    {
        WithStub((stub, dir) =>
        {
            // The ampersand, plus sign and accented letters must reach the mailbox unchanged in
            // both the subject and the body.
            Host().StartCoroutine(BBStaticData.sendEMailManually("pilot@example.org", "Fuel & ammo + 2 jeeps", "Città presa: 3+4 carri & più"));
            Run(0.1f);
            string mail = File.ReadAllText(Path.Combine(dir, "mailbox.txt"));
            Assert.Contains("\nSubject: Fuel & ammo + 2 jeeps\n\nCittà presa: 3+4 carri & più\n", mail);
            NoErrors();
        });
    }
}
