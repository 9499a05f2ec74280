/*
 * Calls the Biometric Service over HTTP as a page does, and checks statuses and JSON answers for
 * enrolment, verification, renewal, deletion, search, preflight and bad requests. Users enrolled
 * here are never removed, so tests that enrol the same user name rely on distinct applications.
 */
using System;
using BELVAFEN.BiometricService;
using BELVAFEN.BiometricService.Models;
using Newtonsoft.Json;
using Xunit;

namespace WebAuthentication.Tests
{
    /// <summary>
    /// xUnit creates one instance for the whole class, so one listener serves every test. Dispose
    /// stops it, freeing the address for the program's own listener in other tests.
    /// </summary>
    public sealed class ListenerFixture : IDisposable
    {
        private readonly BioListener listener = new BioListener();

        public ListenerFixture()
        {
            listener.Start();
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }

    /// <summary>
    /// The Biometric Service as web pages call it; each test has an application of its own.
    /// </summary>
    public class ServiceTests : IClassFixture<ListenerFixture>
    {
        [Fact]
        public void EnrolAnswersTheNewUserKey()
        {
            Assert.Equal(200, Service.Enroll("enrol.example", "alice", out string body));

            NewUserKey key = JsonConvert.DeserializeObject<NewUserKey>(body);
            // 128 bytes is the 1024-bit key that RSA1024 names, and the expire time is expected to
            // be the one in Service.ServerKey.
            Assert.Equal(128, key.KeyData.Length);
            Assert.Equal("2030-01-01T00:00:00Z", key.ExpireTime);
            Assert.NotEmpty(key.HashData);
        }

        [Fact]
        public void VerifyAnswersAnAttestation()
        {
            // A GET with the signature alone verifies an enrolled user and answers a
            // SignaturePacket.
            Service.Enroll("verify.example", "alice", out _);

            Assert.Equal(200, Service.Call("GET", "verify.example", "alice", out string body));
            Assert.NotEmpty(JsonConvert.DeserializeObject<SignaturePacket>(body).HashData);
        }

        [Fact]
        public void RenewAnswersANewUserKey()
        {
            Service.Enroll("renew.example", "alice", out string enrolled);

            // The newExpireTime header sets the renewed key's expire time, and the key itself is
            // expected to differ from the enrolled one.
            Assert.Equal(200, Service.Send("PUT", "api/UserAttestation?" + Service.Query("renew.example", "alice"), out string body,
                "CommandSignature", Service.Signature, "newExpireTime", "2031-01-01T00:00:00Z"));
            NewUserKey key = JsonConvert.DeserializeObject<NewUserKey>(body);
            Assert.NotEqual(JsonConvert.DeserializeObject<NewUserKey>(enrolled).KeyData, key.KeyData);
            Assert.Equal("2031-01-01T00:00:00Z", key.ExpireTime);
        }

        [Fact]
        public void DeleteRemovesTheUser()
        {
            Service.Enroll("delete.example", "alice", out _);

            // Deletion answers 204 with no body, and the user is then gone, so verification gets
            // 404.
            Assert.Equal(204, Service.Call("DELETE", "delete.example", "alice", out _));
            Assert.Equal(404, Service.Call("GET", "delete.example", "alice", out _));
        }

        [Fact]
        public void CandidatesAreTheUsersOfTheApplication()
        {
            // Two users of one application and one of another. The search is expected to return
            // only the first two, in enrolment order.
            Service.Enroll("search.example", "alice", out _);
            Service.Enroll("search.example", "bob", out _);
            Service.Enroll("other.example", "carol", out _);

            // A null user ID leaves UserID out of the query, as a search needs.
            Assert.Equal(200, Service.Send("GET", "api/UserCandidates?" + Service.Query("search.example", null), out string body,
                "CommandSignature", Service.Signature));
            UserAttestation[] users = JsonConvert.DeserializeObject<UserAttestation[]>(body);
            Assert.Equal(new[] { "alice", "bob" }, Array.ConvertAll(users, u => u.UserID));
            Assert.All(users, u => Assert.NotEmpty(u.HashData));
        }

        [Fact]
        public void PreflightAllowsTheVerbsAndHeaders()
        {
            // OPTIONS needs no query or signature, and the answer carries the CORS headers that a
            // browser checks.
            Assert.Equal(200, Service.Send("OPTIONS", "api/UserAttestation", out _));
            Assert.Equal("*", Service.LastHeaders["Access-Control-Allow-Origin"]);
            Assert.Equal("POST, GET, PUT, DELETE", Service.LastHeaders["Access-Control-Allow-Methods"]);
            Assert.Contains("CommandSignature", Service.LastHeaders["Access-Control-Allow-Headers"]);
        }

        /// <summary>
        /// Each row breaks one rule: a GET without UserID, no CommandSignature, an MD5 hash type,
        /// an RSA2048 server key, a POST without ServerPublicKey, an unknown verb, PUT on the
        /// search, and a search without Challenge.
        /// </summary>
        [Theory]
        [InlineData("GET", "api/UserAttestation?ApplicationID=bad.example&Timestamp=t&Challenge=AAEC", Service.Signature, null)]
        [InlineData("GET", "api/UserAttestation?ApplicationID=bad.example&Timestamp=t&Challenge=AAEC&UserID=alice", null, null)]
        [InlineData("GET", "api/UserAttestation?ApplicationID=bad.example&Timestamp=t&Challenge=AAEC&UserID=alice", "{\"HashType\":\"MD5\",\"HashData\":\"AAEC\"}", null)]
        [InlineData("POST", "api/UserAttestation?ApplicationID=bad.example&Timestamp=t&Challenge=AAEC&UserID=alice", Service.Signature, "{\"KeyType\":\"RSA2048\",\"PublicKey\":\"AAEC\",\"ExpireTime\":\"2030\"}")]
        [InlineData("POST", "api/UserAttestation?ApplicationID=bad.example&Timestamp=t&Challenge=AAEC&UserID=alice", Service.Signature, null)]
        [InlineData("PATCH", "api/UserAttestation?ApplicationID=bad.example&Timestamp=t&Challenge=AAEC&UserID=alice", Service.Signature, null)]
        [InlineData("PUT", "api/UserCandidates?ApplicationID=bad.example&Timestamp=t&Challenge=AAEC", Service.Signature, null)]
        [InlineData("GET", "api/UserCandidates?ApplicationID=bad.example&Timestamp=t", Service.Signature, null)]
        public void MalformedRequestsAreBadRequests(string verb, string path, string signature, string serverKey)
        {
            // No signature means no headers at all, and the server key is sent only together with
            // a signature.
            string[] headers = signature == null ? new string[0]
                : serverKey == null ? new[] { "CommandSignature", signature }
                : new[] { "CommandSignature", signature, "ServerPublicKey", serverKey };

            Assert.Equal(400, Service.Send(verb, path, out _, headers));
        }

        [Fact]
        public void SecondEnrolmentIsAConflict()
        {
            Service.Enroll("conflict.example", "alice", out _);

            // A second enrolment of the same user in the same application answers 409.
            Assert.Equal(409, Service.Enroll("conflict.example", "alice", out _));
        }
    }
}
