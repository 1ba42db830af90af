/*
 * Maps one row of the known-device table, holding a database-generated integer key and an address
 * that may not be null. Each setter raises PropertyChanging before storing a new value and
 * PropertyChanged after it. Both events are skipped when the value is unchanged, so listeners such
 * as LINQ to SQL change tracking see only real edits.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.ComponentModel;

namespace ContactsTransfer
{
    [Table]
    public class KnownDevice : INotifyPropertyChanged, INotifyPropertyChanging
    {
        private static string DeviceIdColName = "DeviceId";
        private int deviceId;

        /// <summary>
        /// The key is an identity column filled by the database on insert. AutoSync.OnInsert copies
        /// it back into this object after the row is submitted, so until then it keeps its default
        /// of 0.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true, DbType = "INT NOT NULL Identity", CanBeNull = false, AutoSync = AutoSync.OnInsert)]
        public int DeviceId
        {
            get { return this.deviceId; }
            set
            {
                if (deviceId != value)
                {
                    this.NotifyPropertyChanging(KnownDevice.DeviceIdColName);
                    this.deviceId = value;
                    this.NotifyPropertyChanged(KnownDevice.DeviceIdColName);
                }
            }
        }

        private static string BtAddressColName = "BtAddress";
        private string btAddress;

        [Column(CanBeNull = false)]
        public string BtAddress
        {
            get { return this.btAddress; }
            set
            {
                // The null check on the stored field avoids calling Equals on null. A first
                // assignment therefore always raises both events, while assigning the same string
                // again raises none.
                if (this.btAddress == null || !this.btAddress.Equals(value))
                {
                    this.NotifyPropertyChanging(KnownDevice.BtAddressColName);
                    this.btAddress = value;
                    this.NotifyPropertyChanged(KnownDevice.BtAddressColName);
                }
            }
        }


        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string propertyName)
        {
            // With no handler attached, no event is raised and no event arguments are allocated.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region INotifyPropertyChanging Members

        public event PropertyChangingEventHandler PropertyChanging;

        private void NotifyPropertyChanging(string propertyName)
        {
            if (this.PropertyChanging != null)
            {
                this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        #endregion
    }
}
