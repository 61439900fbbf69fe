using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace EvneNo.Deployment
{
    public class IPRange
    {
        /// <summary>
        /// Spaces are stripped before matching. The digit counts here only bound the length, so an
        /// octet such as 300 passes this pattern and is rejected later by ParseIPAddress.
        /// </summary>
        private static readonly Regex rx = new Regex (@"^(?<start>(?:\d{1,3}\.){3}\d{1,3})(?:/(?<bits>\d{1,2}))?(?:-(?<end>(?:\d{1,3}\.){0,3}\d{1,3}))?$", RegexOptions.Compiled | RegexOptions.CultureInvariant);
        private const int IPPartsCount = 4;
        
        private uint Start;
        private uint End;

        /// <summary>
        /// Returns four octets, or an empty array instead of null when the text is null or empty,
        /// does not have exactly four dot-separated parts, or has any part that fails byte parsing,
        /// such as "300" or "a".
        /// </summary>
        static byte[] ParseIPAddress (string address)
        {
            byte[] zero = new byte [0];
            if (string.IsNullOrEmpty (address))
                return zero;

            string[] parts = address.Split ('.');
            if (parts.Length != IPPartsCount)
                return zero;

            byte[] ip = new byte [IPPartsCount];
            for (int i = 0; i < IPPartsCount; i++)
            {
                byte b;
                if (byte.TryParse (parts [i], out b))
                    ip [i] = b;
                else
                    return zero;
            }
            return ip;
        }

        private static long IPAddressToLong(byte[] octets)
        {
            if (octets == null)
                throw new System.ArgumentNullException("octets");

            return (((long)octets[0]) << 24)
                 | (((long)octets[1]) << 16)
                 | (((long)octets[2]) << 8)
                 | ((long)octets[3]);
        }

        protected IPRange (uint start, uint end)
        {
            this.Start = start;
            this.End = end;
        }

        /// <summary>
        /// Zero bits needs its own case because C# masks a 32-bit shift count to five bits: 1U
        /// &lt;&lt; 32 is 1, and the formula would then give all ones. For 24 bits the formula
        /// gives ~(0x100 - 1) = 0xFFFFFF00.
        /// </summary>
        static uint GetMask(int bits)
        {
            if (bits == 32)
                return 0xffffffff;
            if (bits == 0)
                return 0;
            uint mask = ~((1U << (32 - bits)) - 1U);
            return mask;
        }

        static uint GetAddress (byte[] address)
        {
            return (uint)IPAddressToLong(address);
        }

        public static IPRange Parse (string query)
        {
            if (string.IsNullOrEmpty (query))
                return null;

            // "mangle" the query
            Match match = rx.Match (query.Replace (" ", string.Empty));
            if (!match.Success)
                return null;

            string str_start = match.Groups ["start"].Value;
            byte[] start = ParseIPAddress (str_start);
            if ((start == null) || (start.Length == 0))
                return null;

            Group tmp = match.Groups ["bits"];
            bool bitsInQuery = tmp.Success;
            int bits;
            if (bitsInQuery) {
                if (!int.TryParse (tmp.Value, out bits) || (bits < 0) || (bits > 32))
                    return null;
            } else {
                bits = 32 - 8;
            }

            uint end = 0;
            tmp = match.Groups ["end"];
            if (tmp.Success) {
                string str_end = tmp.Value;
                int end_parts_count = str_end.Split ('.').Length;
                if (!bitsInQuery) {
                    // A shortened end shows how many leading octets it shares with the start: one
                    // octet gives 24 bits and four octets give 0, so in the four-octet case the
                    // mask keeps nothing of the start.
                    bits = 32 - end_parts_count * 8;
                }
                if (end_parts_count != IPPartsCount) {
                    string[] parts = str_start.Split ('.');
                    var sb = new System.Text.StringBuilder ();
                    for (int i = 0; i < IPPartsCount - end_parts_count; i++) {
                        sb.Append (parts [i]);
                        sb.Append ('.');
                    }
                    sb.Append (str_end);
                    str_end = sb.ToString ();
                }
                byte[] e = ParseIPAddress (str_end);
                if ((e == null) || (e.Length == 0))
                    return null;
                end = GetAddress (e);
            }

            uint tbits = GetMask (bits);
            uint mstart = GetAddress (start);
            uint sbits = mstart & tbits;
            if (tmp.Success) {
                // "end" is present
                end = sbits | (end & ~tbits);
            } else {
                if (bitsInQuery) {
                    // A CIDR block runs from its network address, whatever host bits were given
                    mstart = sbits;
                    end = sbits | ~tbits;
                } else {
                    // "start" is an IP or a netmask
                    end = mstart;
                }
            }

            // return null if start > end
            if (mstart > end)
                return null;

            return new IPRange (mstart, end);
        }

        /// <summary>
        /// Returns null for blank input or when any piece fails, including an empty piece such as
        /// the one in "a,,b"; otherwise it returns the ranges in input order.
        /// </summary>
        public static List<IPRange> ParseMany (string query)
        {
            if (string.IsNullOrWhiteSpace (query))
                return null;

            string [] ranges = query.Split (','); // Split IPRange strings
            var IPRanges = new List<IPRange> ();
            for (int i = 0; i < ranges.Length; i++) {
                IPRange ip = Parse(ranges[i]);
                if (ip != null)
                    IPRanges.Add (ip);
            }
            return (ranges.Length == IPRanges.Count) ? IPRanges : null;
        }
    }
}
