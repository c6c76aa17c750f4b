/*
 * Shows one recorded day of battery readings as a chart and lets the user pick another day or wipe
 * the history. When the keepHistory setting is true, the constructor loads all days from the
 * history file. drawGraph then copies the chosen day's readings into the Data collection as time
 * and charge pairs, and SelectedDay, set from the day picker, decides which day is drawn. Clearing
 * writes an empty list back to the file, so the page and storage stay in step. Orientation changes
 * only shift the chart's margin.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.IO.IsolatedStorage;
using Helpers;
using System.Collections.ObjectModel;
using Localization;


namespace BatteryStatus
{
    public partial class History : PhoneApplicationPage
    {

        public History()
        {
            InitializeComponent();

            //ApplicationBar Menu
            this.ApplicationBar = new ApplicationBar();
            this.ApplicationBar.IsVisible = true;
            this.ApplicationBar.IsMenuEnabled = false;

            ApplicationBarIconButton clear = new ApplicationBarIconButton(new Uri("/Images/clear.png", UriKind.Relative));
            clear.Text = AppResources.clear;
            clear.Click += new EventHandler(CleanButton_Click);
            this.ApplicationBar.Buttons.Add(clear);

            IsolatedStorageSettings appSettings = IsolatedStorageSettings.ApplicationSettings;
            // With logging off the list stays empty, so drawGraph shows the no-data message
            // instead of a chart.
            if (Convert.ToBoolean(appSettings["keepHistory"]))
            {
                HistoryList = HistoryHelper.readHistoryFile();

            }

            // Starts on the last day in the file. With an empty list this is -1, but drawGraph
            // checks Count first and does not index with it.
            SelectedDay = HistoryList.Count-1;
            drawGraph();
            // Reversed only after the first draw, so the day just drawn ends up at index 0 and
            // later SelectedDay values from the picker index the reversed list. For example, with
            // three days, index 2 is drawn first and then becomes index 0.
            HistoryList.Reverse();

            
           

        }
       
        private List<HistoryDay> historyList = new List<HistoryDay>();

        public List<HistoryDay> HistoryList
        {
            get { return historyList; }
            set { historyList = value; }
        }

       

        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Makes the page its own binding source, so its public properties such as HistoryList
            // and Data can be bound from markup.
            DataContext = this;
        }

        private ObservableCollection<PData> data = new ObservableCollection<PData>();
        public ObservableCollection<PData> Data
        {
            get { return data; }
            set { data = value; }
        }
        private void CleanButton_Click(object sender, EventArgs e)
        {
            // Replaces the list rather than clearing it, then saves the empty list and redraws,
            // which switches the page to the no-data view. Data keeps its old points, but the
            // chart is collapsed.
            HistoryList = new List<HistoryDay>();
            HistoryHelper.writeHistoryFile(HistoryList);
            drawGraph();
        }

        public void drawGraph()
        {

            if (HistoryList.Count == 0)
            {
                chart.Visibility = Visibility.Collapsed;
                textBlockNoData.Visibility = Visibility.Visible;
                listPicker1.Visibility = Visibility.Collapsed;
                textBlockChooseDate.Visibility = Visibility.Collapsed;
            }
            else
            {
                chart.Visibility = Visibility.Visible;
                textBlockNoData.Visibility = Visibility.Collapsed;
                listPicker1.Visibility = Visibility.Visible;
                textBlockChooseDate.Visibility = Visibility.Visible;


                // SelectedDay must be within 0..Count-1 here, because the empty case has already
                // taken the other branch.
                List<HistoryStore> readings = HistoryList[SelectedDay].HistoryList;

                // Cleared before refilling so points from the previously shown day don't stay
                // mixed in. Each reading then becomes one PData, with its time text as the title
                // and its charge as the value.
                if (Data.Count > 0)
                {
                    Data.Clear();
                }
                if (readings.Count > 0)
                {
                    foreach (HistoryStore it in readings)
                    {

                        Data.Add(new PData(it.Time.ToString(), it.Charge));
                    }
                }
                
            }

        }

        private void listPicker1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (listPicker1.SelectedItem != null)
            {
                SelectedDay = listPicker1.SelectedIndex;
                drawGraph();
            }
        }

        public int SelectedDay
        {
            get { return selectedDay; }
            set { selectedDay = value; }
        }
        private int selectedDay;

        private void listPicker1_Loaded(object sender, RoutedEventArgs e)
        {
            // Attached only once the picker has loaded, so selection changes raised while it is
            // being set up don't call drawGraph.
            listPicker1.SelectionChanged += new SelectionChangedEventHandler(listPicker1_SelectionChanged);
        }



        private void PhoneApplicationPage_OrientationChanged(object sender, OrientationChangedEventArgs e)
        {
           

                // Moves the chart 30 units in from one side in each landscape direction, from the
                // right for LandscapeLeft and from the left for LandscapeRight. Portrait resets
                // the margin to zero.
                if (this.Orientation == PageOrientation.LandscapeLeft)
                {
                    chart.Margin = new Thickness(0,0,30,0);
                }
                else if (this.Orientation == PageOrientation.LandscapeRight)
                {
                    chart.Margin = new Thickness(30, 0, 0, 0);
                }
                else
                {
                    chart.Margin = new Thickness(0, 0, 0, 0);
                }
            

           
        }


    }

    /// <summary>
    /// Pairs a text label with a whole-number value for one chart point; drawGraph creates one for
    /// each reading.
    /// </summary>
    public class PData
    {

        public PData(string t, int v)
        {
            title = t;
            value = v;
        }

        string t;
        public string title { get { return t; } set { t = value; } }

        int v;
        public int value { get { return v; } set { v = value; } }
    }

    
}
