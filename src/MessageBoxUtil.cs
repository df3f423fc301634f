using System;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace StarPrism
{
    public static class MessageBoxUtil
    {
        public static void ShowInformationDialog(string message)
        {
            MessageBox.Show(message, "情報",
                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        public static void ShowErrorDialog(string message)
        {
            MessageBox.Show(message, "エラー",
                MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        /// <summary>
        /// Returns OK or Cancel as chosen; closing the box with Escape counts as Cancel.
        /// </summary>
        public static DialogResult ShowOKCancelDialog(string message)
        {
            return ShowOKCancelDialog(message, MessageBoxDefaultButton.Button1);
        }

        public static DialogResult ShowOKCancelDialog(
            string message, MessageBoxDefaultButton defaultButton)
        {
            return MessageBox.Show(message, "確認",
                MessageBoxButtons.OKCancel, MessageBoxIcon.Question, defaultButton);
        }

        public static DialogResult ShowYesNoDialog(string message)
        {
            return ShowYesNoDialog(message, MessageBoxDefaultButton.Button1);
        }

        public static DialogResult ShowYesNoDialog(
            string message, MessageBoxDefaultButton defaultButton)
        {
            return MessageBox.Show(message, "質問",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, defaultButton);
        }

        public static void ShowAboutDialog()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();

            StringBuilder buffer = new StringBuilder();
            buffer.Append(GetAttribute<AssemblyProductAttribute>(assembly).Product);
            buffer.Append("  バージョン ");
            buffer.AppendLine(GetAttribute<AssemblyFileVersionAttribute>(assembly).Version);
            buffer.AppendLine(GetAttribute<AssemblyCopyrightAttribute>(assembly).Copyright);
            MessageBox.Show(buffer.ToString(), "バージョン情報",
                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Returns the first attribute of type T declared directly on the assembly, without
        /// inherited ones, or null when there is none.
        /// </summary>
        private static T GetAttribute<T>(Assembly assembly) where T : Attribute
        {
            object[] attributes = assembly.GetCustomAttributes(typeof(T), false);
            if (attributes == null || attributes.Length == 0)
            {
                return null;
            }
            return (attributes[0] as T);
        }
    }
}
