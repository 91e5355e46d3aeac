// Stand-in for the web servers the scripts call (online saves, version file, material database):
// a minimal HTTP/1.1 reader/writer on a raw socket, plus form-body parsing. A raw socket is used instead
// of HttpListener because HttpListener answers 404 to any Host header other than the bound 127.0.0.1,
// and the scripts' requests carry standeditor.example / downloads.example / materials.example.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Servers;
public sealed record HttpAnswer(int Status, byte[] Body)
{
    public HttpAnswer(int status, string text) : this(status, Encoding.UTF8.GetBytes(text)) { }
    public string Text => Encoding.UTF8.GetString(Body);
}

internal static class MiniHttp
{
    public static void Serve(TcpClient client, Func<string, string, string, byte[], HttpAnswer> handler)
    {
        using (client)
        using (var net = client.GetStream())
        {
            client.ReceiveTimeout = client.SendTimeout = 30000;
            var input = new BufferedStream(net);
            HttpAnswer answer;
            try
            {
                string first = ReadLine(input);   // "METHOD target HTTP/1.1"; target taken up to the last space, lenient on raw spaces
                int a = first.IndexOf(' '), b = first.LastIndexOf(' ');
                if (a < 0) return;
                var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                // Repeated header names keep only their last value here, whereas HTTP/1.1 treats
                // repeated fields as one comma-joined list.
                for (string h; (h = ReadLine(input)).Length > 0;)
                    if (h.IndexOf(':') > 0) headers[h.Substring(0, h.IndexOf(':')).Trim()] = h.Substring(h.IndexOf(':') + 1).Trim();
                if (headers.TryGetValue("Expect", out var ex) && ex.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
                    net.Write(Encoding.Latin1.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"));
                var body = new MemoryStream();
                if (headers.TryGetValue("Transfer-Encoding", out var te) && te.Contains("chunked", StringComparison.OrdinalIgnoreCase))
                {
                    for (int n; (n = Convert.ToInt32(ReadLine(input).Split(';')[0].Trim(), 16)) > 0; ReadLine(input)) Copy(input, body, n);
                    while (ReadLine(input).Length > 0) { }   // trailers
                }
                else if (headers.TryGetValue("Content-Length", out var cl)) Copy(input, body, long.Parse(cl));
                headers.TryGetValue("Content-Type", out var contentType);
                answer = handler(first.Substring(0, a).ToUpperInvariant(), b > a ? first.Substring(a + 1, b - a - 1) : first.Substring(a + 1), contentType, body.ToArray());
            }
            catch (IOException) { return; }
            catch (Exception e) { answer = new HttpAnswer(500, "Error: " + e.Message); }
            // Statuses other than the four listed go out with the phrase Error, so 500 is sent as
            // "500 Error" rather than HTTP's registered "Internal Server Error"; clients read the
            // number.
            string reason = answer.Status switch { 200 => "OK", 400 => "Bad Request", 403 => "Forbidden", 404 => "Not Found", _ => "Error" };
            // Connection: close ends each connection after one answer, while HTTP/1.1 otherwise
            // keeps a connection open for further requests by default.
            net.Write(Encoding.Latin1.GetBytes($"HTTP/1.1 {answer.Status} {reason}\r\nContent-Type: text/plain; charset=utf-8\r\n" +
                                              $"Content-Length: {answer.Body.Length}\r\nConnection: close\r\n\r\n"));
            net.Write(answer.Body);
        }
    }

    static string ReadLine(Stream s)
    {
        var sb = new StringBuilder();
        for (int b; (b = s.ReadByte()) != '\n'; sb.Append((char)b))
            if (b < 0 || sb.Length > 65536) throw new IOException("connection closed or line too long");
        return sb.ToString().TrimEnd('\r');
    }

    static void Copy(Stream s, Stream to, long n)
    {
        var buf = new byte[8192];
        for (int r; n > 0; n -= r, to.Write(buf, 0, r))
            if ((r = s.Read(buf, 0, (int)Math.Min(buf.Length, n))) <= 0) throw new IOException("body truncated");
    }

    // Parses application/x-www-form-urlencoded or multipart/form-data into name -> UTF-8 text.
    public static Dictionary<string, string> ParseForm(string contentType, byte[] body)
    {
        var form = new Dictionary<string, string>(StringComparer.Ordinal);
        if ((contentType ?? "").StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
        {
            string boundary = Param(contentType, "boundary");
            if (string.IsNullOrEmpty(boundary)) return form;
            foreach (string raw in Encoding.Latin1.GetString(body).Split("--" + boundary))   // Latin1 keeps bytes as chars
            {
                string part = raw.StartsWith("\r\n") ? raw.Substring(2) : raw;
                int split = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                string name = null;
                if (split >= 0)
                    foreach (string h in part.Substring(0, split).Split("\r\n"))
                        if (h.StartsWith("Content-Disposition", StringComparison.OrdinalIgnoreCase)) name = Param(h, "name");
                if (name == null) continue;
                string content = part.Substring(split + 4);
                if (content.EndsWith("\r\n")) content = content.Substring(0, content.Length - 2);
                form[name] = Encoding.UTF8.GetString(Encoding.Latin1.GetBytes(content));
            }
        }
        else
            foreach (string pair in Encoding.UTF8.GetString(body).Split('&', StringSplitOptions.RemoveEmptyEntries))
                form[WebUtility.UrlDecode(pair.Split('=')[0])] = WebUtility.UrlDecode(pair.Contains('=') ? pair.Substring(pair.IndexOf('=') + 1) : "");
        return form;
    }

    static string Param(string header, string name)
    {
        foreach (string p in header.Split(';'))
            if (p.Trim().StartsWith(name + "=", StringComparison.OrdinalIgnoreCase)) return p.Trim().Substring(name.Length + 1).Trim('"');
        return null;
    }
}
