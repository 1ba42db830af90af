using System;

namespace ContactsTransfer
{
    public static class Program
    {
        /// <summary>
        /// Prints each Bluetooth address given with "known" or "new", then stores it.
        /// </summary>
        public static void Main(string[] args)
        {
            ContactsTransferDb db = new ContactsTransferDb();
            foreach (string btAddress in args)
            {
                Console.WriteLine(btAddress + " " + (db.IsKnownDevice(btAddress) ? "known" : "new"));
                db.StoreDevice(btAddress);
            }
        }
    }
}
