// Stands in for the mail server SimpleEmailSender reaches: a minimal SMTP server on this machine's
// loopback (a free port), started by a test. It speaks EHLO/HELO, STARTTLS (with the certificate
// it is given), AUTH LOGIN, MAIL, RCPT, DATA and QUIT, answers anything else with 250, and keeps
// each message it accepts: who signed in, sender, recipients, whether TLS was on, the raw text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

public sealed class LocalSmtpServer : IDisposable
{
    public class Mail
    {
        public string User, From, Data;
        public bool Secure;
        public List<string> To = new List<string>();
    }

    private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
    private readonly X509Certificate2 certificate;
    private readonly List<Mail> received = new List<Mail>();

    public LocalSmtpServer(X509Certificate2 certificate)
    {
        this.certificate = certificate;
        listener.Start();
        new Thread(Accept) { IsBackground = true }.Start();
    }

    public int Port
    {
        get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
    }

    public Mail[] Received
    {
        get { lock (received) return received.ToArray(); }
    }

    public void Dispose()
    {
        listener.Stop();
    }

    private void Accept()
    {
        try
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }
        catch (SocketException) { }
        catch (ObjectDisposedException) { }
    }

    private void Serve(TcpClient client)
    {
        try
        {
            Talk(client);
        }
        catch (IOException) { }
        catch (System.Security.Authentication.AuthenticationException) { }
    }

    private void Talk(TcpClient client)
    {
        using (client)
        {
            Stream stream = client.GetStream();
            bool secure = false;
            string user = null;
            Mail mail = null;
            Write(stream, "220 localhost ESMTP");
            string line;
            while ((line = ReadLine(stream)) != null)
            {
                string[] words = line.Split(' ');
                switch (words[0].ToUpperInvariant())
                {
                    case "EHLO":
                        Write(stream, "250-localhost");
                        Write(stream, secure ? "250 AUTH LOGIN" : "250 STARTTLS");
                        break;
                    case "STARTTLS":
                        Write(stream, "220 Ready to start TLS");
                        var ssl = new SslStream(stream);
                        ssl.AuthenticateAsServer(certificate);
                        stream = ssl;
                        secure = true;
                        break;
                    case "AUTH":
                        if (words.Length < 3)
                        {
                            // The password line is read and thrown away, so any name and password
                            // are answered with 235; a real SMTP server checks them and rejects a
                            // wrong pair.
                            Write(stream, "334 VXNlcm5hbWU6");
                            words = new[] { "AUTH", "LOGIN", ReadLine(stream) };
                        }
                        user = Encoding.UTF8.GetString(Convert.FromBase64String(words[2]));
                        Write(stream, "334 UGFzc3dvcmQ6");
                        ReadLine(stream);
                        Write(stream, "235 Authenticated");
                        break;
                    case "MAIL":
                        mail = new Mail { User = user, Secure = secure, From = Address(line) };
                        Write(stream, "250 OK");
                        break;
                    case "RCPT":
                        mail.To.Add(Address(line));
                        Write(stream, "250 OK");
                        break;
                    case "DATA":
                        Write(stream, "354 End with <CRLF>.<CRLF>");
                        var data = new StringBuilder();
                        while ((line = ReadLine(stream)) != null && line != ".")
                        {
                            data.Append(line.StartsWith("..") ? line.Substring(1) : line).Append("\r\n");
                        }
                        mail.Data = data.ToString();
                        // An accepted message is only kept in memory for Received to hand back; it
                        // is never relayed or delivered to the recipients.
                        lock (received) received.Add(mail);
                        Write(stream, "250 Queued");
                        break;
                    case "QUIT":
                        Write(stream, "221 Bye");
                        return;
                    default:
                        // Every command not handled above, including ones SMTP does not define,
                        // gets 250 OK here, where a real server answers an unrecognized command
                        // with a 500-series error.
                        Write(stream, "250 OK");
                        break;
                }
            }
        }
    }

    private static string Address(string line)
    {
        int start = line.IndexOf('<') + 1;
        return line.Substring(start, line.IndexOf('>') - start);
    }

    private static string ReadLine(Stream stream)
    {
        var line = new StringBuilder();
        int b;
        while ((b = stream.ReadByte()) >= 0)
        {
            if (b == '\n') return line.ToString().TrimEnd('\r');
            line.Append((char)b);
        }
        return null;
    }

    private static void Write(Stream stream, string line)
    {
        byte[] bytes = Encoding.ASCII.GetBytes(line + "\r\n");
        stream.Write(bytes, 0, bytes.Length);
        stream.Flush();
    }
}
