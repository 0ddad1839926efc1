/*
 * A WebClient that attaches one fixed X.509 client certificate and the client's Credentials to
 * every request it creates.
 */
using System;
using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace ConfigurationChecker.Extensions
{
    public class ExtendedWebClient : WebClient
    {
        private X509Certificate2 certificate;

        public ExtendedWebClient(X509Certificate2 certificate)
        {
            this.certificate = certificate;
        }

        protected override WebRequest GetWebRequest(Uri address)
        {
            // The cast requires an HTTP or HTTPS address, since other schemes do not yield an
            // HttpWebRequest.
            var httpWebRequest = (HttpWebRequest)base.GetWebRequest(address);
            // The certificate is added per request because each request has its own certificate
            // collection.
            httpWebRequest.ClientCertificates.Add(certificate);
            httpWebRequest.Credentials = this.Credentials;
            return httpWebRequest;
        }
    }
}
