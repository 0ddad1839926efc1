/*
 * Probes a list of endpoints and folds their answers into one result, with an HTML line per
 * endpoint. Each endpoint is given either as an IP and port or as a URL resolved to one. The
 * constructors build the Address entries up front, so DNS resolution happens at construction, not
 * in Execute. Execute then tries the endpoints in order, stopping at the first success or checking
 * them all, depending on IsNeedAllAddresses.
 */
using ConfigurationChecker.Models.Results;

using ConfigurationChecker.Logic;

using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace ConfigurationChecker.Models.Actions
{
    public class CheckConnectionsFromListAction : IAction
    {
        public List<Address> Addresses { get; set; }
        public bool IsNeedAllAddresses { get; set; }

        public CheckConnectionsFromListAction(List<(string ip, int port)> ipPortList, bool isNeedAllAddresses = true)
        {
            IsNeedAllAddresses = isNeedAllAddresses;

            var addresses = new List<Address>();
            foreach(var ipPort in ipPortList) {
                addresses.Add(new Address() { Url = null, IpPort = ipPort });
            }
            Addresses = addresses;
        }

        /// <summary>
        /// Each URL is resolved immediately: a URL that System.Uri cannot parse throws here, while
        /// a DNS failure only leaves the IP null.
        /// </summary>
        public CheckConnectionsFromListAction(List<string> urls, bool isNeedAllAddresses = true)
        {
            IsNeedAllAddresses = isNeedAllAddresses;

            var addresses = new List<Address>();
            foreach(var url in urls) {
                addresses.Add(new Address() { Url = url, IpPort = ConvertUrlToIpAndPort(url) });
            }
            Addresses = addresses;
        }

        (string ip, int port) ConvertUrlToIpAndPort(string address)
        {
            // The port comes from the URI, so a URL without an explicit port gets the scheme
            // default, e.g. 443 for https; only the first address returned by DNS is kept.
            var uri = new System.Uri(address);
            int port = uri.Port;

            string ip;
            try {
                ip = System.Net.Dns.GetHostAddresses(uri.Host)?.FirstOrDefault()?.ToString();
            }
            catch(System.Net.Sockets.SocketException) {
                ip = null;
            }

            return (ip, port);
        }

        public AResult Execute()
        {
            var checkResults = new List<(Address address, bool? result)>();
            string body = "";

            foreach(var address in Addresses) {
                bool? connectionAvailable;

                // An IP that does not parse, including the null left by a failed DNS lookup, is
                // recorded as unknown rather than unreachable.
                if(IPAddress.TryParse(address.IpPort.ip, out IPAddress ipAdress)) {
                    connectionAvailable = InternalApi.IsConnectionAvailable(ipAdress, address.IpPort.port);
                }
                else {
                    connectionAvailable = null;
                }

                checkResults.Add((address, connectionAvailable));

                body += string.IsNullOrEmpty(address.Url) ? $"<br>{address.IpPort.ip}:{address.IpPort.port}" + $" - {ConvertAnswer(connectionAvailable)}" : $"<br>{address.Url}" + $" - {ConvertAnswer(connectionAvailable)}";

                // In any-address mode the first reachable endpoint ends the loop, so the body
                // lists only the endpoints tried up to that point.
                if(!IsNeedAllAddresses && connectionAvailable == true) {
                    return SuccessResult.Create("Сервис доступен:", $"<p>{body}</p>");
                }
            }

            // Unreachable outranks unknown: answers [true, null, false] give a fail, [true, null]
            // give a warning, and only all-true gives success; an empty list also yields success.
            if(checkResults.Exists(x => x.result == false)) {
                return FailResult.Create("Не все сервисы доступны:", $"<p>{body}</p>");
            }
            else if(checkResults.Exists(x => !x.result.HasValue)) {
                return WarningResult.Create("Не удалось проверить доступность всех сервисов:", $"<p>{body}</p>");
            }

            return SuccessResult.Create("Все сервисы доступны", $"<p>{body}</p>");
        }

        string ConvertAnswer(bool? answerBool)
        {
            if(answerBool.HasValue) {
                if(answerBool.Value)
                    return "доступен";
                else
                    return "недоступен";
            }
            else {
                return "не удалось проверить";
            }
        }
    }

    public class Address
    {
        /// <summary>
        /// Если задан, то IP и порт определяются по url.
        /// Если не задан, то IP и порт берутся из IpPort.
        /// </summary>
        public string Url { get; set; }
        public (string ip, int port) IpPort { get; set; }

        public Address() { }
    }
}
