/*
 * Xunit checks of ContactsTransferDb and KnownDevice: a stored address is found again by a fresh
 * instance and kept in one row, an address is no longer known once the database file holds plain
 * text but can be stored again, and setting an address raises change events only when the value
 * differs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace ContactsTransfer
{
    // The tests share one database file, so each takes a new address.
    public class ContactsTransferDbTests
    {
        [Fact]
        public void StoredDeviceIsKnownOnceAcrossRestarts()
        {
            string btAddress = Guid.NewGuid().ToString();
            ContactsTransferDb db = new ContactsTransferDb();
            Assert.False(db.IsKnownDevice(btAddress));
            db.StoreDevice(btAddress);
            db.StoreDevice(btAddress);
            Assert.True(db.IsKnownDevice(btAddress));
            Assert.True(new ContactsTransferDb().IsKnownDevice(btAddress));
            // Storing twice must leave a single row, and this is counted by querying the table
            // through the data context directly rather than through IsKnownDevice.
            Assert.Equal(1, new ContactsTransferDataContext().DeviceDbTable.Count(device => device.BtAddress == btAddress));
        }

        [Fact]
        public void UnreadableDatabaseIsRebuiltEmpty()
        {
            string btAddress = Guid.NewGuid().ToString();
            new ContactsTransferDb().StoreDevice(btAddress);
            File.WriteAllText("isostore:/ContactsTransfer.sdf", "no database");
            ContactsTransferDb db = new ContactsTransferDb();
            Assert.False(db.IsKnownDevice(btAddress));
            db.StoreDevice(btAddress);
            Assert.True(db.IsKnownDevice(btAddress));
        }

        [Fact]
        public void NewAddressRaisesChangingThenChangedAndSameAddressNone()
        {
            KnownDevice device = new KnownDevice();
            List<string> events = new List<string>();
            device.PropertyChanging += (sender, e) => events.Add("changing " + e.PropertyName);
            device.PropertyChanged += (sender, e) => events.Add("changed " + e.PropertyName);
            device.BtAddress = "00:11:22:33:44:55";
            // The second assignment repeats the value, so the expected list holds only the two
            // events of the first.
            device.BtAddress = "00:11:22:33:44:55";
            Assert.Equal(new[] { "changing BtAddress", "changed BtAddress" }, events);
        }
    }
}
