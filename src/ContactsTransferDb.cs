/*
 * Records which device addresses have been seen before, in a database that the context creates on
 * construction if it does not yet exist. StoreDevice asks IsKnownDevice first and inserts an
 * address only when no row holds it. A lookup that throws resets the whole database, so callers
 * then see the address as unknown and StoreDevice inserts it into the fresh, empty database.
 */
using System;
using System.Linq;

namespace ContactsTransfer
{
    public class ContactsTransferDb
    {
        private ContactsTransferDataContext dataContext;

        public ContactsTransferDb()
        {
            InitializeDb();
        }

        public bool IsKnownDevice (string btAddress)
        {
            try
            {
                IQueryable<KnownDevice> iKnownDevices = from device in this.dataContext.DeviceDbTable
                                                        where device.BtAddress.Equals(btAddress)
                                                        select device;

                // The match is exact string equality, so addresses that differ only in letter case
                // count as different devices.
                return iKnownDevices.Count() != 0;
            }

            catch (Exception)
            {
                // Any exception from the query deletes and recreates the database, which discards
                // every stored address before reporting false.
                this.dataContext.DeleteDatabase();
                this.dataContext.CreateDatabase();
                return false;
            }

        }

        public void StoreDevice(string btAddress)
        {
            if (!IsKnownDevice (btAddress))
            {
                InternalStoreDevice(btAddress);
            }
        }

        private void InternalStoreDevice(string btAddress)
        {
            KnownDevice device = new KnownDevice();
            device.BtAddress = btAddress;
            this.dataContext.DeviceDbTable.InsertOnSubmit(device);
            // DeviceId is left unset here; the database fills it in when the row is submitted.
            this.dataContext.SubmitChanges();
       }

        private void InitializeDb()
        {
            if (this.dataContext == null)
            {
                dataContext = new ContactsTransferDataContext();
                if (!this.dataContext.DatabaseExists())
                {
                    this.dataContext.CreateDatabase();
                }
            }
        }
    }
}
