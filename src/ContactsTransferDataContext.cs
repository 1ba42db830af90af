/*
 * A LINQ to SQL context over a local database file, exposing the known-device table.
 */
using System.Data.Linq;

namespace ContactsTransfer
{
    public class ContactsTransferDataContext : DataContext
    {
        private static string ConnectionString = "isostore:/ContactsTransfer.sdf";

        public ContactsTransferDataContext() : base(ConnectionString) {}

        public Table<KnownDevice> DeviceDbTable;
    }
}
