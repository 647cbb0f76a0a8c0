/*
 * Code-behind for a WPF window that only loads its XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;
using SAL;
using SPACommon;
using SPAInternal;
namespace Reports
{
    public partial class HardConstraints:  Window 
    {
        public HardConstraints()
        {
            InitializeComponent();
        }

    }
}
