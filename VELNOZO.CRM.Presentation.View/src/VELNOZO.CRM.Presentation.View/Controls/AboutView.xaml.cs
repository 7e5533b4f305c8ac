using System;
using System.Windows;
using System.Windows.Controls;

namespace VELNOZO.CRM.Presentation.View
{
    public partial class AboutView : Window
    {
        private string versionstring;
        /// <summary>
        /// The setter writes to the version element, so it can be set only after the constructor
        /// has run InitializeComponent.
        /// </summary>
        public string Version
        {
            get { return versionstring; }
            set
            {
                versionstring = value;
                version.Text = versionstring;
            }
        }

        private string copystring;
        public string Copyright
        {
            get { return copystring; }
            set
            {
                copystring = value;
                copyright.Text = copystring;
            }
        }

        /// <summary>
        /// The size is set first and InitializeComponent runs afterwards; okbtn exists only once
        /// InitializeComponent has run, so the focus call must come after it.
        /// </summary>
        public AboutView(double height, double widht)
        {
            this.Height = height;
            this.Width = widht;
            InitializeComponent();
            okbtn.Focus();
        }

        /// <summary>
        /// Closing is the button's only effect.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
