/*
 * A text control that keeps two text blocks in step. Setting Text or FontSize updates both blocks,
 * and the getters return the stored field rather than reading the blocks back.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Devices;

namespace Runner.uc
{
    public partial class MyText : Grid
    {
        private string text;
        private int fontSize;

        public string Text
        {
            set
            {
                text = value;
                txt1.Text = value;
                txt2.Text = value;
            }
            get
            {
                return text;
            }
        }

        public int FontSize
        {
            set
            {
                fontSize = value;
                txt1.FontSize = value;
                txt2.FontSize = value;
            }
            get
            {
                return fontSize;
            }
        }
        public MyText()
        {
            InitializeComponent();
        }
    }
}
