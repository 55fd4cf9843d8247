// Stand-in for the two outside web endpoints the game calls (the ipinfo.io country lookup and the maker's mail script): a small local HTTP server, for runs and tests on this machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

static class Program
{
    static string countriesPath;
    static string mailboxPath;

    static void Main(string[] args)
    {
        string portText = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("WEBSTUB_PORT");
        int port = string.IsNullOrEmpty(portText) ? 8765 : int.Parse(portText);
        countriesPath = Environment.GetEnvironmentVariable("WEBSTUB_COUNTRIES")
            ?? Path.Combine(AppContext.BaseDirectory, "countries.txt");
        mailboxPath = Environment.GetEnvironmentVariable("WEBSTUB_MAILBOX") ?? "mailbox.txt";

        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine("webstub listening on 127.0.0.1:" + port);
        while (true)
        {
            using (TcpClient client = listener.AcceptTcpClient())
            {
                try { Handle(client); }
                catch (Exception e) { Console.WriteLine("error: " + e.Message); }
            }
        }
    }

    static void Handle(TcpClient client)
    {
        NetworkStream stream = client.GetStream();
        string requestLine = ReadLine(stream);
        if (string.IsNullOrEmpty(requestLine)) return;
        Console.WriteLine(requestLine);
        var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        for (string line = ReadLine(stream); !string.IsNullOrEmpty(line); line = ReadLine(stream))
        {
            int colon = line.IndexOf(':');
            if (colon > 0) headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
        }
        if (headers.TryGetValue("Expect", out string expect) && expect.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
            stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"));
        byte[] body = new byte[headers.TryGetValue("Content-Length", out string length) ? int.Parse(length) : 0];
        for (int read = 0; read < body.Length; )
        {
            int n = stream.Read(body, read, body.Length - read);
            if (n == 0) break;
            read += n;
        }

        string[] parts = requestLine.Split(' ');
        string method = parts[0];
        string path = parts.Length > 1 ? parts[1] : "/";
        if (path.Contains("://")) path = new Uri(path).AbsolutePath;
        int query = path.IndexOf('?');
        if (query >= 0) path = path.Substring(0, query);

        IPAddress caller = ((IPEndPoint)client.Client.RemoteEndPoint).Address;
        if (caller.IsIPv4MappedToIPv6) caller = caller.MapToIPv4();

        if (method == "GET" && path.EndsWith("/json"))
        {
            // The real ipinfo.io /json reply also carries fields such as city, region and loc, and
            // reports the caller's public address. This stub answers with only ip and country: the
            // connecting loopback address and a country taken from the local table.
            string json = "{\"ip\": \"" + caller + "\", \"country\": \"" + LookUpCountry(caller) + "\"}";
            Respond(stream, 200, "OK", "application/json; charset=utf-8", json);
        }
        else if (method == "POST" && path.EndsWith("bbsendmail.php"))
        {
            var form = new Dictionary<string, string>();
            foreach (string pair in Encoding.UTF8.GetString(body).Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0) form[WebUtility.UrlDecode(pair.Substring(0, eq))] = WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
            if (!form.TryGetValue("mailto", out string to) || to.Length == 0)
            {
                Respond(stream, 400, "Bad Request", "text/plain; charset=utf-8", "ERROR: missing mailto\n");
                return;
            }
            form.TryGetValue("mailfrom", out string from);
            form.TryGetValue("mailreplyto", out string replyTo);
            form.TryGetValue("mailsubject", out string subject);
            form.TryGetValue("mailmessage", out string message);
            File.AppendAllText(mailboxPath, "To: " + to + "\nFrom: " + from + "\nReply-To: " + replyTo
                + "\nSubject: " + subject + "\n\n" + message + "\n----------------------------------------\n");
            Respond(stream, 200, "OK", "text/plain; charset=utf-8", "OK: mail to " + to + " queued\n");
        }
        else
        {
            Respond(stream, 404, "Not Found", "text/plain; charset=utf-8", "Not found\n");
        }
    }

    // Reads one CRLF- or LF-terminated line as Latin-1; null when the connection closes first.
    static string ReadLine(Stream stream)
    {
        var sb = new StringBuilder();
        int b;
        while ((b = stream.ReadByte()) != -1)
        {
            if (b == '\n') return sb.ToString().TrimEnd('\r');
            sb.Append((char)b);
        }
        return sb.Length > 0 ? sb.ToString() : null;
    }

    static void Respond(Stream stream, int status, string reason, string contentType, string text)
    {
        byte[] body = Encoding.UTF8.GetBytes(text);
        string head = "HTTP/1.1 " + status + " " + reason + "\r\nContent-Type: " + contentType
            + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
        byte[] headBytes = Encoding.ASCII.GetBytes(head);
        stream.Write(headBytes, 0, headBytes.Length);
        stream.Write(body, 0, body.Length);
    }

    // First matching "CIDR CODE" line of the country table wins; "default CODE" or XX otherwise.
    static string LookUpCountry(IPAddress address)
    {
        string fallback = "XX";
        if (!File.Exists(countriesPath)) return fallback;
        foreach (string raw in File.ReadAllLines(countriesPath))
        {
            string line = raw.Split('#')[0].Trim();
            string[] fields = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (fields.Length < 2) continue;
            if (fields[0] == "default") { fallback = fields[1]; continue; }
            if (IPNetwork.TryParse(fields[0], out IPNetwork network) && network.Contains(address)) return fields[1];
        }
        return fallback;
    }
}
