/*
 * Exercises how SitesViewModel loads the default site file beside the tests, appends another
 * default site, imports sites XML files and exports them again. Each test builds a fresh view
 * model. All but the import test seed it from the default file through InitDefaultData, so later
 * steps build on that one site of four repeaters. Import and export tests write throwaway temp
 * files and delete them in finally blocks, and the export test also restores the current culture
 * there.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using PelveTro;
using Xunit;

namespace PelveTro.Tests
{
    public class SitesViewModelTests
    {
        // MainWindow reads the default data from the program's folder under this name.
        private static readonly string DefaultDataFile = Path.Combine(AppContext.BaseDirectory, "ApsData.dll");

        /// <summary>
        /// Path.GetTempFileName creates an empty file, which is then overwritten with the content;
        /// callers must delete it themselves.
        /// </summary>
        private static string TempFile(string content)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, content);
            return path;
        }

        [Fact]
        public void Start_LoadsTheDefaultSite_AndFailsOnAMissingFile()
        {
            SitesViewModel vm = new SitesViewModel();

            Assert.True(vm.InitDefaultData(DefaultDataFile));
            SiteViewMode site = Assert.Single(vm.Sites);
            Assert.Equal(4, site.Repeaters.Count);
            Assert.All(site.Repeaters, r => Assert.Equal(4, r.CapacityInSite));

            // A file that does not exist makes InitDefaultData return false.
            Assert.False(new SitesViewModel().InitDefaultData(Path.Combine(AppContext.BaseDirectory, "Missing.dll")));
        }

        [Fact]
        public void AddSite_TakesTheLowestFreeIdRadioIdsAndAliases()
        {
            SitesViewModel vm = new SitesViewModel();
            vm.InitDefaultData(DefaultDataFile);

            // With Site1 already present, the appended site takes ID 2, radio IDs 201 to 204 and
            // aliases CH X5 to CH X8, which follow the first site's CH X1 to CH X4.
            Assert.True(vm.AddDefaultSites(DefaultDataFile));

            Assert.Equal(2, vm.Sites.Count);
            SiteViewMode added = vm.Sites[1];
            Assert.Equal(2, added.SiteID);
            Assert.Equal("Site2", added.Name);
            Assert.Equal(emDeviceType.RepeaterSubMaster, added.Repeaters[0].DeviceType);
            Assert.Equal(new[] { 201, 202, 203, 204 }, added.Repeaters.Select(r => r.RadioID));
            Assert.Equal(new[] { "CH X5", "CH X6", "CH X7", "CH X8" }, added.Repeaters.Select(r => r.RpChannel.Alias));
        }

        [Fact]
        public void Import_OldFileGetsFixedPhoneDefaults_FileWithoutVersionIsRefused()
        {
            string oldFile = TempFile(
                "<Root FileVersion=\"V1.00.01.000\"><Sites Count=\"1\"><Site ID=\"1\" Alias=\"Old\">" +
                "<Common FreqRange=\"17\"><Beacon Interval=\"18\" Duration=\"4\" />" +
                "<Phone PhoneGatewayID=\"5\" ConnectCode=\"1\" DisconnectCode=\"2\" /></Common>" +
                "<Repeaters RepeaterCount=\"0\" /></Site></Sites></Root>");
            // A root without a FileVersion attribute and a file that is not XML at all both make
            // GetSites return null.
            string noVersionFile = TempFile("<Root><Sites Count=\"0\" /></Root>");
            string notXmlFile = TempFile("not a sites file");
            try
            {
                SitesViewModel vm = new SitesViewModel();

                SiteViewMode site = Assert.Single(vm.GetSites(oldFile, 0));
                Assert.Equal("Old", site.Name);
                Assert.Equal(65280, site.SiteComm.PhoneGatewayID_Phone);
                Assert.Equal("1234567890*#123", site.SiteComm.ConnectCode_Phone);
                Assert.Equal("1234567890*#321A", site.SiteComm.DisconnectCode_Phone);

                Assert.Null(vm.GetSites(noVersionFile, 0));
                Assert.Null(vm.GetSites(notXmlFile, 0));
            }
            finally
            {
                File.Delete(oldFile);
                File.Delete(noVersionFile);
                File.Delete(notXmlFile);
            }
        }

        [Fact]
        public void Export_WritesHomeGroupAliasesAndMasterCapacity_AndReadsBack_AndFailsOnABadPath()
        {
            SitesViewModel vm = new SitesViewModel();
            vm.InitDefaultData(DefaultDataFile);
            RepeaterViewModel master = vm.Sites[0].Repeaters[0];
            // The master's home groups end up as repeater indexes 1 and 2, and their aliases are
            // written from those repeaters' channels: index 1 as CH X1 and index 2 as CH X2.
            master.HomeGroups.Add(new HomeGroupViewModel() { ReperterIndex = 2, GroupID = 2 });
            // A fractional frequency checks that the exact value survives export and the read-back
            // below under a comma-decimal culture.
            master.RpChannel.RxFreq = 400075000.5;
            string path = Path.GetTempFileName();
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                Assert.True(vm.WriteSites(path));

                XElement repeaters = XElement.Load(path).Descendants(XDataStringDefine.RepeatersNode).Single();
                Assert.Equal(new[] { "CH X1", "CH X2" },
                    repeaters.Descendants(XDataStringDefine.HomeGroupNode).Select(h => (string)h.Attribute(XDataStringDefine.AliasOfHomeGroup)));
                // Only the master repeater gets a CapacityInSite attribute, written as 4; the
                // other three carry none.
                Assert.Equal(new[] { "4", null, null, null },
                    repeaters.Elements(XDataStringDefine.RepeaterNode).Select(r => (string)r.Attribute(XDataStringDefine.CapacityInSiteNode)));

                // A system whose decimal separator is a comma reads the file just the same.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                // Replacing Sites with the parsed list makes the asserts below check what was read
                // from the file, not the objects edited above.
                vm.Sites = vm.GetSites(path, 0);
                SiteViewMode site = Assert.Single(vm.Sites);
                Assert.Equal("Site", site.Name);
                Assert.Equal(400075000.5, site.Repeaters[0].RpChannel.RxFreq);
                Assert.Equal(new[] { "CH X1", "CH X2", "CH X3", "CH X4" }, site.Repeaters.Select(r => r.RpChannel.Alias));
                Assert.Equal(new[] { 1, 2 }, site.Repeaters[0].HomeGroups.Select(h => h.ReperterIndex));

                // A path beneath a regular file cannot be created, so WriteSites reports false.
                Assert.False(vm.WriteSites(Path.Combine(path, "Sites.xml")));
            }
            finally
            {
                // Restoring the culture keeps de-DE from affecting later code on this thread.
                CultureInfo.CurrentCulture = culture;
                File.Delete(path);
            }
        }
    }
}
