/*
 * Helpers for Uri values. One resolves the host to an IP endpoint of a single address family. One
 * parses the query string into a dictionary with lowercase keys by splitting it into alternating
 * key and value elements. One counts an address as secure by its scheme or by matching test,
 * acceptance or local hosts.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

namespace Dalrotia.SoftwareUpdater.Core.Extensions
{
    public static class UriExtensions
    {
        /// <summary>
        /// Returns the first resolved address of the requested family paired with the URI's port; a
        /// lookup exception or no matching address gives null.
        /// </summary>
        public static IPEndPoint GetIpEndPoint(this Uri uri, AddressFamily addressFamily = AddressFamily.InterNetwork)
        {
            try
            {
                foreach (var hostAddress in Dns.GetHostAddresses(uri.DnsSafeHost))
                {
                    if (hostAddress.AddressFamily == addressFamily)
                    {
                        return new IPEndPoint(hostAddress, uri.Port);
                    }
                }
            }
            catch
            {
                // ignored
            }

            return null;
        }

        public static Dictionary<string, string> GetParameters(this Uri uri)
        {
            return GetParametersDictionary(SplitParametersIntoElements(uri));
        }

        /// <summary>
        /// Relative URIs are never secure; absolute ones pass on https, wss or file schemes, or
        /// when they point at the test, acceptance or local hosts, even over plain http or ws.
        /// </summary>
        public static bool IsSecure(this Uri uri)
        {
            return uri.IsAbsoluteUri &&
                   (
                       uri.Scheme == Uri.UriSchemeHttps ||
                       uri.Scheme == "wss" ||
                       uri.Scheme == Uri.UriSchemeFile ||
                       uri.PointsToTestEnvironment() ||
                       uri.PointsToAcceptanceEnvironment() ||
                       uri.PointsToLocalNodeJs());
        }

        public static bool PointsToAcceptanceEnvironment(this Uri uri)
        {
            return uri.Host.EndsWith("acc.backend.example", StringComparison.OrdinalIgnoreCase);
        }

        public static bool PointsToLocalNodeJs(this Uri uri)
        {
            return uri.AbsoluteUri.StartsWith("http://127.0.0.1:8085") ||
                   uri.AbsoluteUri.StartsWith("http://localhost:8085") ||
                   uri.AbsoluteUri.StartsWith("http://localhost:8080") ||
                   uri.AbsoluteUri.StartsWith("http://127.0.0.1:8080") ||
                   uri.AbsoluteUri.StartsWith("ws://localhost:8080") ||
                   uri.AbsoluteUri.StartsWith("ws://127.0.0.1:8080");
        }

        public static bool PointsToTestEnvironment(this Uri uri)
        {
            return uri.Host.EndsWith("test.backend.example", StringComparison.OrdinalIgnoreCase);
        }

        private static Dictionary<string, string> GetParametersDictionary(string[] elements)
        {
            var dictionary = new Dictionary<string, string>();
            // An odd count returns an empty dictionary: "?a=1&b" gives a, 1, b, and an empty query
            // gives one empty element. Dictionary.Add throws on a key repeated after lowercasing.
            if (elements.Length % 2 == 1)
            {
                return dictionary;
            }

            for (var index = 0; index < elements.Length; index += 2)
            {
                dictionary.Add(elements[index].ToLower(), elements[index + 1]);
            }

            return dictionary;
        }

        private static string[] SplitParametersIntoElements(Uri uri)
        {
            // Drops the leading '?' and splits on both '=' and '&', so "?x=1&y=2" becomes x, 1, y,
            // 2; an '=' inside a value adds an extra element.
            return (uri.Query.Length > 0 ? uri.Query.Substring(1) : uri.Query).Split(new[] { '=', '&' });
        }
    }
}
