/*
 * Holds one day's charge samples under a culture-formatted short-date string. The list starts
 * empty, so a new day can take samples at once, and the serializer can replace it through the
 * setter.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Helpers
{
    public class HistoryDay
    {
        private string historyDate;
        private List<HistoryStore> historyList = new List<HistoryStore>();

        public HistoryDay()
        {
        }

        public HistoryDay(DateTime t)
        {
            // Produces the same short-date form that updateHistory compares against.
            HistoryDate = t.ToShortDateString();
            
        }

        public List<HistoryStore> HistoryList
        {
            get { return historyList; }
            set { historyList = value; }
        }

        public string HistoryDate
        {
            get { return historyDate; }
            set { historyDate = value; }
        }

        /// <summary>
        /// The History page's day picker shows a day by its date.
        /// </summary>
        public override string ToString()
        {
            return HistoryDate;
        }
    }
}
