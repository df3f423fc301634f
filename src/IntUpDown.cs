/*
 * Integer NumericUpDown that hides the decimal Value, Maximum and Minimum with int versions.
 * DefaultBindingProperty makes Value the binding target, which is how the options dialog ties it
 * to integer settings.
 */
using System.Windows.Forms;
using System.ComponentModel;

namespace StarPrism
{
    [DefaultBindingProperty("Value")]
    [DefaultProperty("Value")]
    public class IntUpDown : NumericUpDown
    {
        [DefaultValue(0)]
        [Description("整数値のアップダウン コントロールにおける現在の値です。")]
        public new int Value
        {
            get
            {
                return (int)(base.Value);
            }
            set
            {
                base.Value = value;
            }
        }

        [Description("整数値のアップダウン コントロールの最大値を示します。")]
        [DefaultValue(100)]
        public new int Maximum
        {
            get
            {
                return (int)(base.Maximum);
            }
            set
            {
                base.Maximum = value;
            }
        }

        [DefaultValue(0)]
        [Description("整数値のアップダウン コントロールの最小値を示します。")]
        public new int Minimum
        {
            get
            {
                return (int)(base.Minimum);
            }
            set
            {
                base.Minimum = value;
            }
        }

        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // this
            // 
            this.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
