/*
 * Checks two parsing rules the builder relies on: how IPRange.ParseMany reads a comma-separated
 * list of addresses and ranges, and how AdvancedOptions.FromConfiguration turns an options XML
 * file into flags. Read wraps a fragment in an Options root, writes it to a fresh folder and
 * asserts that the load succeeds.
 */
using System.IO;
using Xunit;

namespace EvneNo.Deployment.Tests
{
    /// <summary>
    /// The rules that the jobs rest on: the firewall's IP ranges and the reading of advanced
    /// options.
    /// </summary>
    public class RulesTests
    {
        /// <summary>
        /// A single bad entry rejects the whole list: a trailing empty item, octet 256, a reversed
        /// range, prefix 33, a three-part address or blank text each give 0. The short form 10-100
        /// counts as one range.
        /// </summary>
        [Theory]
        [InlineData("192.168.1.10", 1)]
        [InlineData("192.168.1.0/24, 10.0.0.1-10.0.0.9", 2)]
        [InlineData("192.168.1.10-100,0.0.0.0/0", 2)]
        [InlineData("192.168.1.10,", 0)]
        [InlineData("192.168.1.256", 0)]
        [InlineData("10.0.0.9-10.0.0.1", 0)]
        [InlineData("10.0.0.0/33", 0)]
        [InlineData("10.0.0", 0)]
        [InlineData("   ", 0)]
        public void IPRangesParseAllOrNothing(string text, int count)
        {
            var ranges = IPRange.ParseMany(text);

            // A null result and an empty list both map to 0, so either one passes the zero cases.
            Assert.Equal(count, ranges == null ? 0 : ranges.Count);
        }

        private static AdvancedOptions Read(string body)
        {
            string xml = Path.Combine(TestSupport.NewFolder(), "options.xml");
            File.WriteAllText(xml, "<Options>" + body + "</Options>");
            string error = null;
            AdvancedOptions options;
            // error goes by ref into the assertion message, so a failed read shows the parser's
            // reason.
            Assert.True(AdvancedOptions.FromConfiguration(xml, true, ref error, out options), error);
            return options;
        }

        [Fact]
        public void StartMenuShortcutsFollowTheirParts()
        {
            AdvancedOptions master = Read("<Shortcuts><AddStartMenuShortcuts>false</AddStartMenuShortcuts></Shortcuts>");
            Assert.False(master.IDFStartMenuShortcut || master.PasswordVaultStartMenuShortcut || master.HelpStartMenuShortcut);

            // AddStartMenuShortcuts sits under Upgrade here, not Shortcuts, so the master switch
            // stays on. Only the two parts set false under Shortcuts turn off, and Help stays on.
            AdvancedOptions parts = Read("<Upgrade><AddStartMenuShortcuts>false</AddStartMenuShortcuts></Upgrade>" +
                "<Shortcuts><AddIDFStartMenuShortcut>false</AddIDFStartMenuShortcut><AddPasswordVaultStartMenuShortcut>false</AddPasswordVaultStartMenuShortcut></Shortcuts>");
            Assert.True(parts.StartMenuShortcuts);
            Assert.True(parts.HelpStartMenuShortcut);
            Assert.False(parts.IDFStartMenuShortcut);
        }

        [Fact]
        public void Net4PromptIsKeptOnlyWithOfficeOrOutlook()
        {
            // The same SuppressNet4Prompt=true is dropped when the only integration is another one
            // and kept when Office integration is on.
            Assert.False(Read("<WindowsIntegration><SuppressNet4Prompt>true</SuppressNet4Prompt><AddAcrobatIntegration>true</AddAcrobatIntegration></WindowsIntegration>").SuppressNET4Prompt);
            Assert.True(Read("<WindowsIntegration><SuppressNet4Prompt>true</SuppressNet4Prompt><AddOfficeIntegration>true</AddOfficeIntegration></WindowsIntegration>").SuppressNET4Prompt);
        }
    }
}
