/*
 * Shows one step picture, either as an SVG or as a bitmap, with a check circle that marks the step
 * done. IsSVG decides which of the two source setters updates the display; it is read only when a
 * source is assigned, so set it before assigning sources. Each setter that applies shows its own
 * element and hides the other.
 */
using DevClickCtrl;
using SharpVectors.Converters;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BriteTix
{
    /// <summary>
    /// SVG control to display
    /// </summary>
    public partial class DevConn : UserControl
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public DevConn()
        {
            InitializeComponent();

            // The check circle starts hidden until StepComplete is set to true.
            checkcircle.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Changing this later does not re-swap the element already shown.
        /// </summary>
        private bool issvg = true;
        /// <summary>
        /// Is SVG or Image
        /// </summary>
        public bool IsSVG
        {
            get { return issvg; }
            set { issvg = value; }
        }
        private ImageSource imagesource;
        /// <summary>
        /// Image source for Image control
        /// </summary>
        public ImageSource Imagesource
        {
            get { return imagesource; }
            set
            {
                imagesource = value;
                // In SVG mode the bitmap is stored but not displayed.
                if(!issvg)
                {
                    imagesteppic.Source = imagesource;

                    imagesteppic.Visibility = Visibility.Visible;
                    svgsteppic.Visibility = Visibility.Hidden;
                }
            }
        }
        private Uri svgsource;
        private bool complete;
        private Color coverlayercolor;

        /// <summary>
        /// SVG resource path
        /// </summary>
        public Uri SVGSource
        {
            get { return svgsource; }
            set
            {
                svgsource = value;
                // In bitmap mode the URI is stored but svgsteppic keeps its previous source.
                if (issvg) {                    
                    svgsteppic.Source = svgsource;
                    svgsteppic.Visibility = Visibility.Visible;
                    imagesteppic.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Is step complete?
        /// </summary>
        public bool StepComplete
        {
            get { return complete; }
            set
            {
                complete = value;
                // Setting false hides the circle again, so repeated toggles are allowed.
                if(complete)
                    checkcircle.Visibility = Visibility.Visible;
                else
                    checkcircle.Visibility = Visibility.Hidden;
            }
        }
    }
}
