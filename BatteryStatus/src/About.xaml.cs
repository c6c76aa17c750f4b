/*
 * Shows the app's about page: the constructor fills the translators text block with a fixed list
 * of languages and the people who translated them, and the link button opens a forum thread in the
 * phone's web browser.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;

namespace BatteryStatus
{
    public partial class About : PhoneApplicationPage
    {
        public About()
        {
            InitializeComponent();
            textBlockTranslators.Text = "Czech: TranslatorOne@XDA\nFrench: TranslatorTwo@XDA, TranslatorThree@XDA\nGreek: TranslatorFour@XDA\nItalian: TranslatorFive@XDA, TranslatorSix@XDA\nPolish: TranslatorSeven@XDA\nPortuguese: TranslatorEight@XDA";
        }

        private void hyperlinkButton1_Click(object sender, RoutedEventArgs e)
        {
            WebBrowserTask webBrowserTask = new WebBrowserTask();
            webBrowserTask.Uri = new Uri("http://forum.xda-developers.com/showthread.php?t=1006331");
            webBrowserTask.Show();
        }
    }
}
