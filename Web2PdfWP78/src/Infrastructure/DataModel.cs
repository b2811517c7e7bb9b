/*
 * Keeps a small record, an id and a purchase flag, in the app's isolated storage as one
 * data-contract serialized file. FromFile loads it and SaveToFile writes it back whole.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Runtime.Serialization;

namespace Web2Pdf.WP78.Infrastructure
{
    [DataContract]    
    public class DataModel
    {      
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public bool IsBuy { get; set; }

        /// <summary>
        /// Returns a new DataModel when the file is new or empty. OpenOrCreate makes an empty file
        /// on first run, and the length check then skips deserializing it.
        /// </summary>
        public static DataModel FromFile()
        {
            DataModel dataModel = null;
            using(var file = IsolatedStorageFile.GetUserStoreForApplication())
            {
                using(var st = new IsolatedStorageFileStream("datamodel.dat",FileMode.OpenOrCreate,file))
                {
                    if (st.Length > 0)
                    {
                        var s = new System.Runtime.Serialization.DataContractSerializer(typeof(DataModel));
                        dataModel = s.ReadObject(st) as DataModel;
                    }
                }
            }
            return dataModel??new DataModel();
        }

        public void SaveToFile()
        {
            using (var file = IsolatedStorageFile.GetUserStoreForApplication())
            {
                // FileMode.Create truncates any earlier contents, so a shorter write leaves no
                // stale bytes behind.
                using (var st = new IsolatedStorageFileStream("datamodel.dat", FileMode.Create, file))
                {
                    var s = new System.Runtime.Serialization.DataContractSerializer(typeof(DataModel));
                    s.WriteObject(st,this);
                }
            }
        }
    }
}
