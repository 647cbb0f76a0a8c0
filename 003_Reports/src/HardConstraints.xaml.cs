using System.Windows;
using System.Windows.Controls;
using SAL;
using SPACommon;
using SPACommon.Util;
using SPAInternal;
using SPACommon.Interfaces;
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
