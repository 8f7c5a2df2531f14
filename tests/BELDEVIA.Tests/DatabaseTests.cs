/*
 * Checks that saving a USB device record twice with the same VID, PID and serial number updates
 * one row instead of adding a second. The test makes the table itself through the SQLite mapping
 * and removes its row by ID afterwards, so the database ends up as it was found.
 */
using System.IO;
using BELDEVIA.Model;
using BELDEVIA.Util;
using SQLite;
using Xunit;

namespace BELDEVIA.Tests
{
    [Collection("host")]
    public class DatabaseTests
    {
        [Fact]
        public void LowcostUSBSaveUpdatesTheRowWithSameVidPidAndSerial()
        {
            // The runtime creates the table; here the test does, as its model maps it.
            Directory.CreateDirectory(Path.GetDirectoryName(JYUSBDBAccess.DBFilePath));
            // The directory is created first because the SQLite connection makes the file but not
            // its folder.
            using (var conn = new SQLiteConnection(JYUSBDBAccess.DBFilePath, false))
            {
                // CreateTable leaves an existing table in place, so a database that already holds
                // rows keeps them.
                conn.CreateTable<JYUSBDeviceModel>();
            }
            // A serial number unique to this test lets the later filtering ignore any other
            // devices in the database.
            var dev = new JYUSBDeviceModel { VID = 0x1E2A, PID = 0x7E01, SerialNumber = "DBTEST-1", AliasName = "USBTest0", Connected = true };
            try
            {
                JYUSBDBAccess.SaveDeviceInfo(dev);
                dev.AliasName = "USBTest1";
                // The second save carries only a changed alias; the key fields are the same as in
                // the first.
                JYUSBDBAccess.SaveDeviceInfo(dev);

                var rows = JYUSBDBAccess.LoadDeviceInfo().FindAll(d => d.SerialNumber == "DBTEST-1");
                // Exactly one row for the serial proves the second save updated rather than
                // inserted.
                Assert.Single(rows);
                Assert.Equal("USBTest1", rows[0].AliasName);
                // Connected survives the update along with the new alias.
                Assert.True(rows[0].Connected);
            }
            finally
            {
                // The delete goes by dev.ID, so the check after the finally block fails unless
                // saving filled that ID in.
                JYUSBDBAccess.DeleteDeviceInfo($"delete from DeviceInfo where ID={dev.ID}");
            }
            Assert.DoesNotContain(JYUSBDBAccess.LoadDeviceInfo(), d => d.SerialNumber == "DBTEST-1");
        }
    }
}
