/*
 * Saves and loads the charge history as a serialized list of HistoryDay in the isolated-storage
 * file history.dat, and defines HistoryStore, one charge sample. readHistoryFile opens the file
 * with FileMode.Open, so the file must already exist. writeHistoryFile rewrites the whole list on
 * each call: it creates the file if missing, otherwise truncates and overwrites it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows;



namespace Helpers
{
    public static class HistoryHelper
    {
        public static List<HistoryDay> readHistoryFile()
        {
            string filename = "history.dat";
            List<HistoryDay> hist = new List<HistoryDay>();
            // FileMode.Open throws if history.dat has not been written yet.
            using (IsolatedStorageFile isoFile = IsolatedStorageFile.GetUserStoreForApplication())
            using (IsolatedStorageFileStream isoStream = new IsolatedStorageFileStream(filename, FileMode.Open, isoFile))
            using (StreamReader reader = new StreamReader(isoStream))
            {
                // Deserializes straight from the isolated-storage stream and casts the result, so
                // the file must hold a List<HistoryDay>.
                hist = (List<HistoryDay>)SerializeHelper.Deserialize(isoStream);
                isoStream.Close();
            }
            return hist;
            
        }

        public static void writeHistoryFile(List<HistoryDay> hist)
        {
            string filename = "history.dat";
            using (IsolatedStorageFile isoFile = IsolatedStorageFile.GetUserStoreForApplication())
            {
                // First write: the file is created and filled with the list.
                if(!isoFile.FileExists(filename))
                {
                    using (IsolatedStorageFileStream isoStream = new IsolatedStorageFileStream(filename, FileMode.Create, isoFile))
                    {

                        SerializeHelper.Serialize(isoStream, hist);
                        isoStream.Close();
                    }
                }
                else
                {
                    try
                    {
                        // Create truncates, so no old bytes stay after shorter new data.
                        using (var isoStream = isoFile.OpenFile(filename, FileMode.Create))
                        {
                            SerializeHelper.Serialize(isoStream, hist);
                            isoStream.Close();

                        }
                    }
                    catch (Exception ex)
                    {
                        // On a failed write the error is shown and the old file content is not
                        // kept intact, since Create truncated it first.
                        MessageBox.Show("Error" + ex);
                    }
                }
                
            }
        }
    }

    public class HistoryStore
    {
        /// <summary>
        /// Lets the serializer create an empty instance before it fills Charge and Time from the
        /// file.
        /// </summary>
        public HistoryStore()
        {

        }
        public HistoryStore(int c, DateTime t)
        {
            Charge = c;
            // Zero-pads both parts, so 9:05 is stored as "09:05".
            Time = string.Format("{0}:{1}",t.Hour.ToString().PadLeft(2,'0') , t.Minute.ToString().PadLeft(2,'0'));
        }

        private int charge;
        public int Charge
        {
            get { return charge; }
            set { charge = value; }
        }


        private string time;
        public string Time
        {
            get { return time; }
            set { time = value; }
        }
    }
   
}
