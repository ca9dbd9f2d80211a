using System;
using System.Net;
using System.Text.RegularExpressions;
using System.Collections.Generic;


namespace Brinetra.Tools.NetworkInterfaceConfiguration
{
    /// <summary>
    /// This helper can be used to get some substrings of input with the help of Regex matching.
    /// </summary>
    internal static class RegexHelper
    {
        /// <summary>
        /// Returns a single <paramref name="group"/> from <paramref name="input"/> or string.Empty if regex does not match.
        /// </summary>
        /// <param name="input">The input string against which regex matching is applied.</param>
        /// <param name="regex">The regex used for matching</param>
        /// <param name="group">The group index </param>
        /// <returns>The substring of <paramref name="input"/> defined by the Regex or string.Empty if no match.</returns>
        public static string GetSubstring(string input, string regex, int group)
        {
            var ret = string.Empty;
            // Matching ignores case, so the netsh labels need not match the casing in the pattern.
            var match = Regex.Match(input, regex, RegexOptions.IgnoreCase);
            // A pattern that does not match gives string.Empty; a group index past the pattern's
            // groups also gives string.Empty, since an unmatched group has an empty Value.
            if (match.Success)
            {
                ret = match.Groups[group].Value;
            }
            return ret;
        }


        /// <summary>
        /// Returns all matching <paramref name="group"/>s from <paramref name="input"/> parsed with <paramref name="regex"/> expression using case insensitive matching and multiline.
        /// </summary>
        /// <param name="input">The string to be parsed.</param>
        /// <param name="regex">The expression to look for the <b><paramref name="group"/></b>.</param>
        /// <param name="group">The group number, ie the one that will be extracted from the <paramref name="input"/>.</param>
        /// <returns>An array of the same.</returns>
        public static string[] GetSubstrings(string input, string regex, int group)
        {
            var list = new List<string>();
            // Multiline lets ^ and $ anchor at each line of multi-line netsh output; every match
            // in the input is collected, so a name printed twice appears twice.
            foreach (Match match in Regex.Matches(input,regex, RegexOptions.IgnoreCase | RegexOptions.Multiline))
            {
                if (match.Success)
                {
                    list.Add(match.Groups[group].Value);
                }
            }
            // An input with no match yields an empty array, never null.
            return list.ToArray();
        }


        /// <summary>
        /// Tries to parse an IP Address from a string. Returns <b>IPAddress.Any</b> if parsing fails.
        /// </summary>
        /// <param name="input">The string to be parsed</param>
        /// <param name="regex">The <b>regex</b> to identify the IP Address, this regex should of course also acknowledge the <paramref name="group"/> number which binds the match the the IPAddress.</param>
        /// <param name="group">The group in the regex matching the IP Address</param>
        /// <returns>Successfuly parsed IP Address or IPAddress.Any</returns>
        public static IPAddress GetIPAddress(string input, string regex, int group)
        {
            IPAddress ipa = null;
            // An empty or malformed substring fails TryParse, so callers get IPAddress.Any rather
            // than null and must test for Any to detect "not found".
            if (!IPAddress.TryParse(GetSubstring(input, regex, group),out ipa))
            {
                ipa = IPAddress.Any;
            }
            return ipa;
        }


        /// <summary>
        /// Returns a <b>bool</b> indicating if the string defined as "pattern found != not pattern found" is equal to <paramref name="trueString"/>
        /// </summary>
        /// <param name="input">The string to look for a boolean regex pattern</param>
        /// <param name="regex">The boolean regex pattern</param>
        /// <param name="trueString">String expressing a <b>true</b> boolean value within pattern.</param>
        /// <param name="group">The group to match the substring against.</param>
        /// <returns>true if the matched group equals <paramref name="trueString"/>, otherwise false.</returns>
        public static bool GetBool(string input, string regex, string trueString, int group)
        {
            var ret = false;
            var match = Regex.Match(input, regex, RegexOptions.IgnoreCase);
            if (match.Success)
            {
                // The comparison ignores case, so "yes" and "YES" both count as true; a failed
                // match is false, the same as an explicit "No".
                ret = string.Equals(match.Groups[group].Value, trueString, StringComparison.InvariantCultureIgnoreCase);
            }
            return ret;
        }


    }
}
