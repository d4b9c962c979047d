/*
 * Sends mail with SimpleEmailSender to an in-process LocalSmtpServer and checks what arrives, how
 * certificate trust decides delivery, and how a failure is reported. Each test replaces the static
 * emailSettings before sending. Send turns the asynchronous completion callback into a blocking
 * result.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Xunit;

/// <summary>
/// SimpleEmailSender against the SMTP stand-in on this machine, whose certificate .ci/run makes
/// and has the machine trust.
/// </summary>
public class EmailTests : GameTest
{
    /// <summary>
    /// Waits up to 20 seconds for the completion callback, and a timeout fails the test instead of
    /// hanging it. TrySetResult lets a second callback pass without throwing.
    /// </summary>
    private static AsyncCompletedEventArgs Send(string to, string subject, string body, string attachFile)
    {
        var done = new TaskCompletionSource<AsyncCompletedEventArgs>();
        SimpleEmailSender.Send(to, subject, body, attachFile, (sender, e) => done.TrySetResult(e));
        Assert.True(done.Task.Wait(TimeSpan.FromSeconds(20)), "no callback");
        return done.Task.Result;
    }

    [Fact]
    public void AMessageGoesThroughTheLocalServerOverStartTlsWithAndWithoutAnAttachment()
    {
        // Uses the certificate and key the machine trusts, so the STARTTLS handshake can succeed.
        // Each received mail must then report a secure session, the login user and the sender
        // address.
        var certificate = X509Certificate2.CreateFromPemFile("/usr/local/share/ca-certificates/game-smtp.crt", "/etc/ssl/private/game-smtp.key");
        using (var server = new LocalSmtpServer(certificate))
        {
            SimpleEmailSender.emailSettings = new SimpleEmailSender.EmailSettings
            {
                STMPClient = "localhost", SMTPPort = server.Port, UserName = "player@localhost", UserPass = "secret",
            };
            string save = Path.Combine(DataPath, "save.txt");
            File.WriteAllText(save, "level 7");

            Assert.Null(Send("friend@localhost", "My save", "Here it is", save).Error);
            // A path to a file that does not exist still sends, just without an attachment part.
            Assert.Null(Send("friend@localhost", "Hello", "No file", Path.Combine(DataPath, "missing.txt")).Error);

            LocalSmtpServer.Mail[] mails = server.Received;
            Assert.Equal(2, mails.Length);
            foreach (var mail in mails)
            {
                Assert.True(mail.Secure);
                Assert.Equal("player@localhost", mail.User);
                Assert.Equal("player@localhost", mail.From);
                Assert.Equal(new[] { "friend@localhost" }, mail.To);
            }
            Assert.Contains("Subject: My save", mails[0].Data);
            Assert.Contains("name=save.txt", mails[0].Data);
            // The attachment travels base64 encoded, so the test looks for the encoded save
            // contents.
            Assert.Contains(Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes("level 7")), mails[0].Data);
            Assert.Contains("Subject: Hello", mails[1].Data);
            Assert.Contains("No file", mails[1].Data);
            Assert.DoesNotContain("attachment", mails[1].Data);
        }
    }

    [Fact]
    public void AServerWhoseCertificateThisMachineDoesNotTrustGetsNoMessage()
    {
        // A new self-signed ECDSA certificate, valid one day either side of now, is not trusted
        // here. The sender is expected to end with an error, and the server receives nothing.
        var request = new CertificateRequest("CN=localhost", ECDsa.Create(), HashAlgorithmName.SHA256);
        using (var server = new LocalSmtpServer(request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1))))
        {
            SimpleEmailSender.emailSettings = new SimpleEmailSender.EmailSettings
            {
                STMPClient = "localhost", SMTPPort = server.Port, UserName = "player@localhost", UserPass = "secret",
            };

            Assert.NotNull(Send("friend@localhost", "Hello", "Body", null).Error);
            Assert.Empty(server.Received);
        }
    }

    [Fact]
    public void EmptySettingsReportTheFailureThroughTheCallback()
    {
        SimpleEmailSender.emailSettings = new SimpleEmailSender.EmailSettings { STMPClient = string.Empty, UserName = string.Empty, UserPass = string.Empty };

        // Empty host and credentials come back as a cancelled completion carrying an error, not as
        // a thrown exception.
        AsyncCompletedEventArgs result = Send("friend@localhost", "Hello", "Body", null);

        Assert.True(result.Cancelled);
        Assert.NotNull(result.Error);
    }
}
